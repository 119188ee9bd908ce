/*
 * Code-behind for a user control that only loads its XAML markup.
 */
using System.Windows.Controls;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    public partial class NomenclatureSelectView : UserControl
    {
        public NomenclatureSelectView()
        {
            InitializeComponent();
        }
    }
}
