using System.Windows.Controls;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    /// <summary>
    /// Logique d'interaction pour QuotationReportsView.xaml
    /// </summary>
    public partial class QuotationReportsView : UserControl
    {
        /// <summary>
        /// InitializeComponent must run first, or the XAML-declared elements do not exist yet.
        /// </summary>
        public QuotationReportsView() { InitializeComponent(); }
    }
}
