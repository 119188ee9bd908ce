/*
 * WPF user control code-behind with no logic beyond loading its XAML markup.
 */
using System.Windows.Controls;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    public partial class DocumentLineItemSelectView : UserControl
    {
        public DocumentLineItemSelectView()
        {
            InitializeComponent();
        }
    }
}
