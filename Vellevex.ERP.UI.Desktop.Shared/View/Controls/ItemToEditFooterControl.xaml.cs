/*
 * Code-behind for a user control that loads its markup and exposes two boolean dependency
 * properties, both false by default, for its parent to set or bind.
 */
using System.Windows;
using System.Windows.Controls;


namespace Vellevex.ERP.UI.Desktop.Shared.View.Controls
{
    /// <summary>
    /// Interaction logic for ItemToEditFooterControl.xaml
    /// </summary>
    public partial class ItemToEditFooterControl : UserControl
    {

        /// <summary>
        /// WPF bindings and styles set the value through SetValue directly, so logic placed in this
        /// setter would not run for them.
        /// </summary>
        public bool IsSaveAndStayVisible
        {
            get { return (bool)GetValue(IsSaveAndStayVisibleProperty); }
            set { SetValue(IsSaveAndStayVisibleProperty, value); }
        }
        public static readonly DependencyProperty IsSaveAndStayVisibleProperty = DependencyProperty.Register(
            nameof(IsSaveAndStayVisible), typeof(bool), typeof(ItemToEditFooterControl), new PropertyMetadata(false));


        public bool IsNotEditable
        {
            get { return (bool)GetValue(IsNotEditableProperty); }
            set { SetValue(IsNotEditableProperty, value); }
        }
        public static readonly DependencyProperty IsNotEditableProperty = DependencyProperty.Register(
            nameof(IsNotEditable), typeof(bool), typeof(ItemToEditFooterControl), new PropertyMetadata(false));

        /// <summary>
        /// InitializeComponent loads the markup and connects named elements, which are null until
        /// it runs.
        /// </summary>
        public ItemToEditFooterControl()
        {
            InitializeComponent();
        }
    }
}
