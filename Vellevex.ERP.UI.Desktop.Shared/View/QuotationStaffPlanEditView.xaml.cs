/*
 * HandyControl window whose content is loaded only from its XAML markup.
 */
using HandyControl.Controls;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    public partial class QuotationStaffPlanEditView : Window
    {
        public QuotationStaffPlanEditView()
        {
            this.InitializeComponent();
        }
    }
}
