/*
 * Code-behind for a WPF user control whose constructor only builds the XAML-declared content tree
 * and adds no code of its own.
 */
using System.Windows;
using System.Windows.Controls;
using Vellevex.ERP.UI.Shared;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    /// <summary>
    /// Interaction logic for AddressEditView.xaml
    /// </summary>
    public partial class AddressEditView : UserControl
    {

        public AddressEditView()
        {
            InitializeComponent();
        }

        

    }
}
