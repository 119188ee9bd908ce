using System.Windows.Controls;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    /// <summary>
    /// Logique d'interaction pour RegulationsView.xaml
    /// </summary>
    public partial class RegulationsView : UserControl
    {
        /// <summary>
        /// InitializeComponent loads the markup. Named elements are not set before it runs.
        /// </summary>
        public RegulationsView() { InitializeComponent(); }
    }
}
