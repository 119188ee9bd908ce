/*
 * HandyControl window code-behind that only loads its XAML markup.
 */
namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    public partial class FuelCostEditView : HandyControl.Controls.Window
    {
        public FuelCostEditView()
        {
            InitializeComponent();
        }
    }
}
