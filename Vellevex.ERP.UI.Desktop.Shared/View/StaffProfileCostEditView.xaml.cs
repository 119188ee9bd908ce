/*
 * Code-behind for a HandyControl window that only loads its XAML markup.
 */
namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    public partial class StaffProfileCostEditView : HandyControl.Controls.Window
    {
        public StaffProfileCostEditView()
        {
            InitializeComponent();
        }
    }
}
