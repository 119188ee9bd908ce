/*
 * Code-behind for a HandyControl window; constructing it performs a single step, loading the
 * content and named elements declared in the paired XAML.
 */
#pragma warning disable
using Vellevex.ERP.UI.Desktop.Shared;
using HandyControl.Data;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    /// <summary>
    /// UserGroupEditView
    /// </summary>
    public partial class UserGroupEditView : HandyControl.Controls.Window
    {
        public UserGroupEditView()
        {
            // Named elements are null before this call, so later constructor code must follow it.
            InitializeComponent();
        }
    }
}
