/*
 * Code-behind for a WPF user control; its constructor only loads the control content that the
 * paired XAML file declares.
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
    /// PaymentModesView
    /// </summary>
    public partial class PaymentModesView : UserControl
    {
        public PaymentModesView()
        {
            // Code that uses named elements must run after this generated call, not before it.
            InitializeComponent();
        }
    }
}
