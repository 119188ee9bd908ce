/*
 * Code-behind for a WPF user control; all layout and behaviour come from its XAML, which the
 * constructor loads.
 */
#pragma warning disable
using Vellevex.ERP.UI.Desktop.Shared;
using HandyControl.Tools;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    /// <summary>
    /// LoginView
    /// </summary>
    public partial class LoginView : UserControl
    {
        public LoginView()
        {
            // The generated method parses the paired XAML and assigns the named element fields.
            InitializeComponent();
        }
    }
}
