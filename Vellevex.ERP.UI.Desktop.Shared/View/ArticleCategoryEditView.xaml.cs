/*
 * Code-behind of the article category edit window, which only loads its XAML markup.
 */
namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    public partial class ArticleCategoryEditView : HandyControl.Controls.Window
    {
        public ArticleCategoryEditView()
        {
            InitializeComponent();
        }
    }
}
