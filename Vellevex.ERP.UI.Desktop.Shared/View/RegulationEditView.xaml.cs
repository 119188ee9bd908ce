using HandyControl.Controls;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    /// <summary>
    /// Logique d'interaction pour RegulationEditView.xaml
    /// </summary>
    public partial class RegulationEditView : Window
    {
        /// <summary>
        /// InitializeComponent builds the window from XAML. Named controls need this call first.
        /// </summary>
        public RegulationEditView() { InitializeComponent(); }
    }
}
