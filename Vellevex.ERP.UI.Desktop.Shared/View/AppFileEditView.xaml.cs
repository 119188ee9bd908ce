/*
 * HandyControl window code-behind; its constructor only loads the XAML markup.
 */
namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    public partial class AppFileEditView : HandyControl.Controls.Window
    {
        public AppFileEditView()
        {
            InitializeComponent();
        }
    }
}
