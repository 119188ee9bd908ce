/*
 * Code-behind for a HandyControl window that only loads its XAML markup.
 */
namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    public partial class NomenclatureSimulationView : HandyControl.Controls.Window
    {
        public NomenclatureSimulationView()
        {
            InitializeComponent();
        }
    }
}
