using System.Windows;
using System.Windows.Controls;

namespace Vellevex.ERP.UI.Desktop.Shared.View.Controls;

/// <summary>
/// Interaction logic for ListPaginatorControl.xaml
/// </summary>
public partial class ListPaginatorControl : UserControl
{
    public ListPaginatorControl()
    {
        // Loads the markup; elements named in it are null before this call.
        InitializeComponent();
    }
}
