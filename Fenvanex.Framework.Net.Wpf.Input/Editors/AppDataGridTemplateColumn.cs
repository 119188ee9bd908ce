/*
 * Template column that, when a cell enters edit mode, finds the first TextBox in the editing
 * template, focuses it and selects its text, so typing replaces the whole value. The text it held
 * before editing is returned as the cell's unedited value. FindVisualChild does the search through
 * the visual tree.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Fenvanex.Framework.Net.Wpf.Input.Editors
{
    public class AppDataGridTemplateColumn : DataGridTemplateColumn
    {
        protected override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
        {
            if (editingElement is ContentPresenter cp)
            {
                var txtBox = FindVisualChild<TextBox>(cp);
                if (txtBox == null) return null;

                // Captured before focusing; the DataGrid passes this value back to CancelCellEdit
                // as the unedited value.
                var original = txtBox.Text;
                Keyboard.Focus(txtBox);
                txtBox.Focus();
                txtBox.SelectAll();

                return original;
            }
            else
            {
                return null;
            }
        }

        private static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                var child = VisualTreeHelper.GetChild(obj, i);
                // Pre-order depth-first: each child is tested, then searched, before its next
                // sibling is looked at.
                if (child != null && child is T) return (T)child;

                if (child != null)
                {
                    T childOfChildT = FindVisualChild<T>(child);
                    if (childOfChildT != null) return childOfChildT;
                }
            }

            return null;
        }
    }
}
