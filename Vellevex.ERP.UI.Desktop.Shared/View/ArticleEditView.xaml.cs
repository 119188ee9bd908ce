/*
 * HandyControl window that loads its XAML and has a handler that blocks typed non-digit
 * characters.
 */
using System.Windows.Input;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    public partial class ArticleEditView : HandyControl.Controls.Window
    {
        public ArticleEditView()
        {
            InitializeComponent();
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Only single-character input is checked: 'a' is blocked, '7' passes, and
            // multi-character text passes unchecked.
            if (e.Text != null && e.Text.Length == 1 && !char.IsDigit(e.Text[0]))
            {
                e.Handled = true;
            }
        }
    }
}
