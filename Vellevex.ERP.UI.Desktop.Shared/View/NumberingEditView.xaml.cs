/*
 * Code-behind for a HandyControl window that only loads its XAML-declared content on construction.
 */
using Vellevex.ERP.UI.Desktop.Shared;
using System.Windows;
using System.Windows.Controls;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    /// <summary>
    /// NumberingEditView
    /// </summary>
    public partial class NumberingEditView : HandyControl.Controls.Window
    {
        public NumberingEditView()
        {
            // Named elements from the markup are unset until this returns.
            InitializeComponent();
        }
    }
}
