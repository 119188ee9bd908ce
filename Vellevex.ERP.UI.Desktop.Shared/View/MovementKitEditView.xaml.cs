/*
 * HandyControl window code-behind that only loads its XAML markup.
 */
namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    public partial class MovementKitEditView : HandyControl.Controls.Window
    {
        public MovementKitEditView()
        {
            InitializeComponent();
        }
    }
}
