/*
 * Code-behind for a HandyControl window that only loads its XAML markup.
 */
namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    public partial class InvoiceSettingsEditView : HandyControl.Controls.Window
    {
        public InvoiceSettingsEditView()
        {
            InitializeComponent();
        }
    }
}
