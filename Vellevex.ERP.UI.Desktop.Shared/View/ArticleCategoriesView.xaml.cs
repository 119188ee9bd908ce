/*
 * Code-behind of the article categories user control, which only loads its XAML markup.
 */
using System.Windows.Controls;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    public partial class ArticleCategoriesView : UserControl
    {
        public ArticleCategoriesView()
        {
            InitializeComponent();
        }
    }
}
