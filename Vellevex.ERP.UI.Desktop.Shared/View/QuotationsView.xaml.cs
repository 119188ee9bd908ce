using System.Windows.Controls;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    /// <summary>
    /// Logique d'interaction pour QuotationsView.xaml
    /// </summary>
    public partial class QuotationsView : UserControl
    {
        /// <summary>
        /// Loads the XAML content first. Named elements are null until then.
        /// </summary>
        public QuotationsView() { this.InitializeComponent(); }
    }
}
