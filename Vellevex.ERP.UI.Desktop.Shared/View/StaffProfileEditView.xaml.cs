/*
 * HandyControl window code-behind that only loads its XAML markup.
 */
namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    public partial class StaffProfileEditView : HandyControl.Controls.Window
    {
        public StaffProfileEditView()
        {
            InitializeComponent();
        }
    }
}
