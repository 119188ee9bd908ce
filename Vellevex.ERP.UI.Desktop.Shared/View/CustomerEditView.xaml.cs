/*
 * Code-behind for a top-level window derived from HandyControl's Window rather than the standard
 * WPF Window; the constructor only builds the XAML-declared content, so everything shown comes
 * from markup.
 */
using HandyControl.Controls;
using HandyControl.Data;
using System.Windows;
using System.Windows.Controls;
using Vellevex.ERP.UI.Shared;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    /// <summary>
    /// Interaction logic for CustomerEditView.xaml
    /// </summary>
    public partial class CustomerEditView : HandyControl.Controls.Window
    {
        #region -------- Constructors --------
        public CustomerEditView()
        {
            this.InitializeComponent();
        }
        #endregion -------- Constructors --------
    }
}
