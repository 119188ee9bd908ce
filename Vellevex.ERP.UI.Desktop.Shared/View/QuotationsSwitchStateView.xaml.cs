using HandyControl.Controls;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    /// <summary>
    /// Logique d'interaction pour QuotationsSwitchStateView.xaml
    /// </summary>
    public partial class QuotationsSwitchStateView : Window
    {
        /// <summary>
        /// InitializeComponent loads the window markup. Named controls exist only after this call.
        /// </summary>
        public QuotationsSwitchStateView() { InitializeComponent(); }
    }
}
