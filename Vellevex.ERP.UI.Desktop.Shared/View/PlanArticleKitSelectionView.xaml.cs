/*
 * Code-behind for a WPF user control with no state or handlers; its constructor only builds the
 * XAML-declared content.
 */
using System.Windows;
using System.Windows.Controls;
using Vellevex.ERP.UI.Shared;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    /// <summary>
    /// Interaction logic for PlanArticleKitSelectionView.xaml
    /// </summary>
    public partial class PlanArticleKitSelectionView : UserControl
    {
        public PlanArticleKitSelectionView()
        {
            InitializeComponent();
        }
    }
}
