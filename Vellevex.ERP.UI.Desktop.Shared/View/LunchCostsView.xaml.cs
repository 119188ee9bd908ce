/*
 * WPF user control code-behind; the constructor just loads its XAML markup.
 */
using System.Windows.Controls;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    public partial class LunchCostsView : UserControl
    {
        public LunchCostsView()
        {
            InitializeComponent();
        }
    }
}
