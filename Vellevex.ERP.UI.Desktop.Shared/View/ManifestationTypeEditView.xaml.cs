/*
 * Code-behind for a HandyControl window that only loads its XAML markup.
 */
namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    public partial class ManifestationTypeEditView : HandyControl.Controls.Window
    {
        public ManifestationTypeEditView()
        {
            InitializeComponent();
        }
    }
}
