/*
 * Code-behind for a WPF user control; its constructor only loads the content described in its
 * paired XAML.
 */
#pragma warning disable
using Vellevex.ERP.UI.Desktop.Shared;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    /// <summary>
    /// VATRatesView
    /// </summary>
    public partial class VATRatesView : UserControl
    {
        public VATRatesView()
        {
            // Code that uses named elements must be placed after this generated call.
            InitializeComponent();
        }
    }
}
