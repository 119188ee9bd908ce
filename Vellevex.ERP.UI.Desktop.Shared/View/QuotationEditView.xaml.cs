/*
 * Drives keyboard editing of a quotation-line DataGrid whose window DataContext is a
 * QuotationEditViewModel, and acts only while ItemToEdit is set and IsNotEditable is false.
 * Ctrl+Delete removes a line and Escape removes an empty one, both through RemoveLine, which then
 * refocuses the first cell of the selected row. Tab on the last cell of the last row commits the
 * edit and adds a line. A one-shot LoadingRow then Row_Loaded chain puts the next generated row's
 * first cell into edit mode. Entering any editable cell starts editing at once. GetCell and
 * FindVisualChild find cell containers in the visual tree.
 */
using HandyControl.Controls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Vellevex.ERP.UI.Desktop.Shared.Configuration;
using Vellevex.ERP.UI.Shared.Model;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel;
using Window = HandyControl.Controls.Window;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    public partial class QuotationEditView : Window
    {
        public QuotationEditView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Reads the grid from e.Source rather than sender, so the handler works only when the key
        /// event comes from the DataGrid itself.
        /// </summary>
        private void DataGrid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (this.DataContext is QuotationEditViewModel viewModel)
            {
                if (e.Source is DataGrid dataGrid)
                {
                    if (viewModel.ItemToEdit != null && viewModel.ItemToEdit.IsNotEditable == false)
                    {
                        if (e.Key == Key.Delete)
                        {
                            // Delete alone does nothing; the Ctrl state is read from the keyboard
                            // when the key is released.
                            if ((Keyboard.IsKeyDown(Key.LeftCtrl) == true) || (Keyboard.IsKeyDown(Key.RightCtrl) == true))
                            {
                                RemoveLine(viewModel, dataGrid);
                            }
                        }
                        else if (e.Key == Key.Tab)
                        {
                            // Example: with 5 items, SelectedIndex must be 4 and the current
                            // column must be the final column.
                            if ((dataGrid.SelectedIndex == dataGrid.Items.Count - 1) &&
                                (dataGrid.CurrentColumn == dataGrid.Columns.Last()))
                            {
                                // Commits the pending cell value before the command adds the next
                                // line.
                                dataGrid.CommitEdit();
                                // Removing before adding keeps a single subscription when Tab is
                                // pressed again before a row loads.
                                dataGrid.LoadingRow -= DataGrid_LoadingRow;
                                dataGrid.LoadingRow += DataGrid_LoadingRow;
                                viewModel.AddQuotationLineCommand.Execute(null);
                                // Stops KeyUp handlers further along the route from also handling
                                // this Tab.
                                e.Handled = true;
                            }
                        }
                        else if (e.Key == Key.Escape)
                        {
                            if (dataGrid.CurrentItem != null)
                            {
                                if (dataGrid.CurrentItem is BQuotationLineToEdit quotationLine)
                                {
                                    // Escape discards only lines that report IsEmpty; lines with
                                    // content are kept.
                                    if (quotationLine.IsEmpty == true)
                                    {
                                        RemoveLine(viewModel, dataGrid);
                                        e.Handled = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs when focus moves to another cell, and opens editable columns for editing at once so
        /// typing goes straight into the cell.
        /// </summary>
        private void DataGrid_CurrentCellChanged(object sender, EventArgs e)
        {
            if (this.DataContext is QuotationEditViewModel viewModel)
            {
                if (sender is DataGrid dataGrid)
                {
                    if ((viewModel != null) && (viewModel.ItemToEdit != null) && (viewModel.ItemToEdit.IsNotEditable == false))
                    {
                        if (dataGrid.CurrentColumn != null && dataGrid.CurrentColumn.IsReadOnly == false)
                        {
                            dataGrid.BeginEdit();

                            // Moves keyboard focus forward from the cell's ContentPresenter to the
                            // next element in tab order.
                            if (dataGrid.CurrentColumn.GetCellContent(dataGrid.CurrentCell.Item) is { } element && element is ContentPresenter cp)
                                _ = cp.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the remove command, then returns focus to the grid. If a row is still selected, its
        /// first cell is put into edit mode and focused; a SelectedIndex of -1 skips this step.
        /// </summary>
        private void RemoveLine(QuotationEditViewModel viewModel, DataGrid dataGrid)
        {
            viewModel.RemoveQuotationLineCommand.Execute(null);

            dataGrid.Focus();
            Keyboard.Focus(dataGrid);

            var selectedIndex = dataGrid.SelectedIndex;

            if (selectedIndex >= 0)
            {
                var row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(selectedIndex);

                dataGrid.BeginEdit();

                var cell = GetCell(dataGrid, row, 0);
                if (cell != null)
                {
                    cell.IsEditing = true;
                    cell.Focus();
                    Keyboard.Focus(cell);
                }
            }
        }

        /// <summary>
        /// Unsubscribes itself on the first call, so only the first row generated after Tab
        /// subscribed gets the Row_Loaded hook.
        /// </summary>
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            if (sender is DataGrid dataGrid)
            {
                dataGrid.LoadingRow -= DataGrid_LoadingRow;
            }

            e.Row.Loaded += Row_Loaded;
        }

        /// <summary>
        /// Waits until the row is in the visual tree, focuses its first cell, and starts editing.
        /// </summary>
        private void Row_Loaded(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                if (sender is DataGridRow row)
                {
                    var dataGrid = TreeHelper.FindParent<DataGrid>(row);

                    if (dataGrid != null)
                    {
                        // Detaches only once a parent DataGrid is found; otherwise the handler
                        // runs again on the next Loaded.
                        row.Loaded -= Row_Loaded;

                        var cell = GetCell(dataGrid, row, 0);
                        if (cell != null)
                        {
                            cell.Focus();
                            dataGrid.BeginEdit();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the row's DataGridCellsPresenter, applying the row template and retrying if it has
        /// not been built yet. If the cell container is not generated, it scrolls the row and
        /// column into view and retries. Returns null when there is no presenter or still no cell.
        /// </summary>
        private static DataGridCell GetCell(DataGrid dataGrid, DataGridRow row, int column)
        {
            if (dataGrid == null)
            {
                throw new ArgumentNullException("dataGrid");
            }

            if (row == null)
            {
                throw new ArgumentNullException("row");
            }

            if (column < 0)
            {
                throw new ArgumentOutOfRangeException("column");
            }

            var presenter = FindVisualChild<DataGridCellsPresenter>(row);
            if (presenter == null)
            {
                row.ApplyTemplate();
                presenter = FindVisualChild<DataGridCellsPresenter>(row);
            }

            if (presenter != null)
            {
                var cell = presenter.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;

                if (cell == null)
                {
                    // column must be below Columns.Count, or the indexer throws.
                    dataGrid.ScrollIntoView(row, dataGrid.Columns[column]);
                    cell = presenter.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;
                }

                return cell;
            }

            return null;
        }

        /// <summary>
        /// Searches depth-first in pre-order and returns the first descendant of type T, or null if
        /// there is none; obj itself is never matched.
        /// </summary>
        private static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                var child = VisualTreeHelper.GetChild(obj, i);

                if (child is T t)
                {
                    return t;
                }

                var childOfChild = FindVisualChild<T>(child);

                if (childOfChild != null)
                {
                    return childOfChild;
                }
            }
            return null;
        }
    }
}
