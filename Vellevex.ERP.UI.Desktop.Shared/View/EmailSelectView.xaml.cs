/*
 * Code-behind for a WPF user control; the constructor only loads the XAML-declared layout and
 * defines nothing further.
 */
using System.Windows;
using System.Windows.Controls;
using Vellevex.ERP.UI.Shared;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    /// <summary>
    /// Interaction logic for EmailSelectView.xaml
    /// </summary>
    public partial class EmailSelectView : UserControl
    {
        public EmailSelectView()
        {
            InitializeComponent();
        }
    }
}
