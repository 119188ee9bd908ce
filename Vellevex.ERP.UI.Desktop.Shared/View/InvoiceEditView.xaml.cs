/*
 * Code-behind for a top-level window derived from HandyControl's Window; the constructor only
 * builds the XAML-declared content and adds no logic.
 */
using HandyControl.Controls;
using System.Windows;
using System.Windows.Controls;
using Vellevex.ERP.UI.Shared;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    /// <summary>
    /// Interaction logic for InvoiceEditView.xaml
    /// </summary>
    public partial class InvoiceEditView : HandyControl.Controls.Window
    {
        public InvoiceEditView()
        {
            InitializeComponent();
        }
    }
}
