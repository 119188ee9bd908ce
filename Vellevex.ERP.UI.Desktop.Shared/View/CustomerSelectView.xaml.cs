/*
 * Code-behind for a WPF user control; the constructor just builds its XAML-declared content and
 * adds no logic.
 */
using HandyControl.Data;
using System.Windows;
using System.Windows.Controls;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    /// <summary>
    /// Interaction logic for CustomerSelectView.xaml
    /// </summary>
    public partial class CustomerSelectView : UserControl
    {
        public CustomerSelectView()
        {
            InitializeComponent();
        }
    }
}
