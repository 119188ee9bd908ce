/*
 * WPF user control code-behind that only loads its XAML markup.
 */
using System.Windows.Controls;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    public partial class KitsView : UserControl
    {
        public KitsView()
        {
            InitializeComponent();
        }
    }
}
