/*
 * Code-behind for a WPF user control with no state or handlers; the constructor only loads the
 * XAML-declared layout.
 */
using System.Windows;
using System.Windows.Controls;
using Vellevex.ERP.UI.Shared;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    /// <summary>
    /// Interaction logic for InvoicesForExportSelectView.xaml
    /// </summary>
    public partial class InvoicesForExportSelectView : UserControl
    {
        public InvoicesForExportSelectView()
        {
            InitializeComponent();
        }
    }
}
