/*
 * Code-behind for a user control whose constructor only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;


namespace Vellevex.ERP.UI.Desktop.Shared.View.Controls
{
    /// <summary>
    /// Interaction logic for ItemToEditHeaderControl.xaml
    /// </summary>
    public partial class ItemToEditHeaderControl : UserControl
    {
        /// <summary>
        /// InitializeComponent builds the visual tree from the markup.
        /// </summary>
        public ItemToEditHeaderControl()
        {
            InitializeComponent();
        }
    }
}
