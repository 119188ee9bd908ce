/*
 * HandyControl window code-behind that only loads its XAML markup.
 */
namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    public partial class VehicleEditView : HandyControl.Controls.Window
    {
        public VehicleEditView()
        {
            InitializeComponent();
        }
    }
}
