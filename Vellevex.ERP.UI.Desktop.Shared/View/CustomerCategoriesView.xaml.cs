/*
 * Code-behind for a WPF user control; its constructor only loads the XAML markup through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    /// <summary>
    /// Interaction logic for CustomerCategoriesView.xaml
    /// </summary>
    public partial class CustomerCategoriesView : UserControl
    {
        public CustomerCategoriesView()
        {
            InitializeComponent();
        }
    }
}
