using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace Vellevex.ERP.UI.Desktop.Shared.View.Controls
{
    public class DataGridHelpers
    {
        #region SelectedItems Attached Dependency Property

        /// <summary>
        /// Collection du view model (ex. ListViewModelBase.SelectedItems) qui reçoit les lignes sélectionnées de la DataGrid.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.RegisterAttached(
                "SelectedItems",
                typeof(IList),
                typeof(DataGridHelpers),
                new PropertyMetadata(null, SelectedItemsChanged));

        public static IList? GetSelectedItems(DependencyObject obj) => (IList?)obj.GetValue(SelectedItemsProperty);
        public static void SetSelectedItems(DependencyObject obj, IList? value) => obj.SetValue(SelectedItemsProperty, value);

        public static void SelectedItemsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj is not DataGrid dataGrid)
            {
                return;
            }

            dataGrid.SelectionChanged -= DataGrid_SelectionChanged;
            dataGrid.SelectionChanged += DataGrid_SelectionChanged;
        }

        private static void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is not DataGrid dataGrid || e.OriginalSource != dataGrid || GetSelectedItems(dataGrid) is not IList selectedItems)
            {
                return;
            }

            selectedItems.Clear();
            foreach (var item in dataGrid.SelectedItems)
            {
                selectedItems.Add(item);
            }
        }

        #endregion
    }
}
