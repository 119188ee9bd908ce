/*
 * HandyControl window code-behind that only loads its XAML markup.
 */
namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    public partial class NomenclatureEditView : HandyControl.Controls.Window
    {
        public NomenclatureEditView()
        {
            InitializeComponent();
        }
    }
}
