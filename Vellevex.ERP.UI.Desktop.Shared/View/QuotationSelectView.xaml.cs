using System.Windows.Controls;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    /// <summary>
    /// Logique d'interaction pour QuotationSelectView.xaml
    /// </summary>
    public partial class QuotationSelectView : UserControl
    {
        /// <summary>
        /// InitializeComponent loads the markup. Named controls are unusable before this call.
        /// </summary>
        public QuotationSelectView() { InitializeComponent(); }
    }
}
