/*
 * Code-behind for a WPF user control whose only constructor step loads the content described in
 * its XAML markup.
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
    /// MarginRatesView
    /// </summary>
    public partial class MarginRatesView : UserControl
    {
        public MarginRatesView()
        {
            // Any code added here that reads named elements belongs after this call.
            InitializeComponent();
        }
    }
}
