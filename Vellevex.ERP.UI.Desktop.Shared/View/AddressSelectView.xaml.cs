/*
 * Code-behind for a WPF user control; the constructor only loads the XAML-declared layout, and
 * nothing else is defined here.
 */
using System.Windows;
using System.Windows.Controls;
using Vellevex.ERP.UI.Shared;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    /// <summary>
    /// Interaction logic for AddressSelectView.xaml
    /// </summary>
    public partial class AddressSelectView : UserControl
    {
        public AddressSelectView()
        {
            InitializeComponent();
        }

    }
}
