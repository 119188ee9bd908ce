/*
 * Code-behind for a WPF user control that exposes one bindable flag, IsDialog, and otherwise only
 * builds its XAML-declared content.
 */
using System.Windows;
using System.Windows.Controls;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    /// <summary>
    /// Interaction logic for CustomerSelectControl.xaml
    /// </summary>
    public partial class CustomerSelectControl : UserControl
    {
        /// <summary>
        /// Registered as a dependency property so markup, styles and bindings can set IsDialog; it
        /// reads false until something assigns it.
        /// </summary>
        public static readonly DependencyProperty IsDialogProperty = DependencyProperty.Register("IsDialog", typeof(bool), typeof(CustomerSelectControl), new PropertyMetadata(false) { });

        #region -------- Properties --------
        public bool IsDialog { get => (bool)this.GetValue(IsDialogProperty); set => this.SetValue(IsDialogProperty, value); }
        #endregion -------- Properties --------

        #region -------- Constructors --------
        public CustomerSelectControl()
        {
            InitializeComponent();
        }
        #endregion -------- Constructors --------
    }
}
