/*
 * User control whose content is loaded from its XAML by InitializeComponent, with no further
 * code-behind logic.
 */
using System.Windows.Controls;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    /// <summary>
    /// Logique d'interaction pour QuotationSpecificAppFilesView.xaml
    /// </summary>
    public partial class QuotationSpecificAppFilesView : UserControl
    {
        public QuotationSpecificAppFilesView() { InitializeComponent(); }
    }
}
