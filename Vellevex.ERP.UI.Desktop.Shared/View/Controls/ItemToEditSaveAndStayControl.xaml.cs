/*
 * Code-behind for a user control whose constructor only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;


namespace Vellevex.ERP.UI.Desktop.Shared.View.Controls
{
    /// <summary>
    /// Interaction logic for ItemToEditSaveAndStayControl.xaml
    /// </summary>
    public partial class ItemToEditSaveAndStayControl : UserControl
    {
        /// <summary>
        /// InitializeComponent builds the visual tree from the markup.
        /// </summary>
        public ItemToEditSaveAndStayControl()
        {
            InitializeComponent();
        }
    }
}
