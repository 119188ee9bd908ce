/*
 * HandyControl window code-behind; the constructor just loads its XAML markup.
 */
namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    public partial class GeneralAppFileEditView : HandyControl.Controls.Window
    {
        public GeneralAppFileEditView()
        {
            InitializeComponent();
        }
    }
}
