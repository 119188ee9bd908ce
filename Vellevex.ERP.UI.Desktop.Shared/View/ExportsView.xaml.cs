/*
 * Code-behind for a WPF user control that holds no state; its constructor only builds the
 * XAML-declared content.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    /// <summary>
    /// Interaction logic for ExportsView.xaml
    /// </summary>
    public partial class ExportsView : UserControl
    {
        public ExportsView()
        {
            InitializeComponent();
        }
    }
}
