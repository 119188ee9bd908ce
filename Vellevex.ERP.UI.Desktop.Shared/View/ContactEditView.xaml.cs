/*
 * Code-behind for a WPF user control whose sole member, the constructor, builds the content
 * declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Vellevex.ERP.UI.Shared;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    /// <summary>
    /// Interaction logic for ContactEditView.xaml
    /// </summary>
    public partial class ContactEditView : UserControl
    {
        public ContactEditView()
        {
            InitializeComponent();
        }
    }
}
