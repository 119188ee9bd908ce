using HandyControl.Controls;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    /// <summary>
    /// Logique d'interaction pour QuotationReportEditView.xaml
    /// </summary>
    public partial class QuotationReportEditView : Window
    {
        /// <summary>
        /// InitializeComponent builds the XAML content. Named elements stay null until it runs.
        /// </summary>
        public QuotationReportEditView() { InitializeComponent(); }
    }
}
