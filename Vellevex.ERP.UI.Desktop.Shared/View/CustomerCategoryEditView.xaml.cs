/*
 * Code-behind for a HandyControl window; the constructor only loads the XAML markup through
 * InitializeComponent.
 */
namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    /// <summary>
    /// Interaction logic for CustomerCategoryEditView.xaml
    /// </summary>
    public partial class CustomerCategoryEditView : HandyControl.Controls.Window
    {
        public CustomerCategoryEditView()
        {
            InitializeComponent();
        }
    }
}
