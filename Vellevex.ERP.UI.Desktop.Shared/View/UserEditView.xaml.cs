/*
 * Code-behind for a HandyControl window whose constructor only loads the content defined in its
 * XAML.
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
    /// UserEditView
    /// </summary>
    public partial class UserEditView : HandyControl.Controls.Window
    {
        public UserEditView()
        {
            // The generated loader builds the element tree and assigns named element fields before
            // the window is shown.
            InitializeComponent();
        }
    }
}
