/*
 * Attached properties that build a Grid's rows and columns from markup: a count creates that many
 * definitions of one uniform size, and a comma list of indexes turns the chosen ones into star
 * sizing. Count, size and star changes each end with the same SetStarRows or SetStarColumns pass,
 * so the properties may be set in any order and the star list is reapplied after every rebuild or
 * resize. Rows and columns use parallel code with the same rules.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Vellevex.ERP.UI.Desktop.Shared.View.Controls
{
    public class GridHelpers
    {
        #region RowCount Attached Dependency Property

        /// <summary>
        /// The default -1 marks the count as unset; the callback ignores negative values, so only
        /// zero or more rebuilds the rows.
        /// </summary>
        public static readonly DependencyProperty RowCountProperty =
            DependencyProperty.RegisterAttached(
                "RowCount",
                typeof(int),
                typeof(GridHelpers),
                new PropertyMetadata(-1, RowCountChanged));

        public static int GetRowCount(DependencyObject obj) => (int)obj.GetValue(RowCountProperty);
        public static void SetRowCount(DependencyObject obj, int value) => obj.SetValue(RowCountProperty, value);

        /// <summary>
        /// Rebuilds all rows from scratch, discarding any existing definitions and their sizes.
        /// Example: RowCount 3, CustomRowHeight Auto and StarRows "0,2" give rows 0 and 2 one star
        /// each and row 1 Auto. A count of 0 leaves the grid with no row definitions.
        /// </summary>
        public static void RowCountChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj is not Grid grid || (int)e.NewValue < 0)
            {
                return;
            }

            grid.RowDefinitions.Clear();

            GridLength initialRowHeight = GetCustomRowHeight(grid);

            for (int i = 0; i < (int)e.NewValue; i++)
            {
                grid.RowDefinitions.Add(new RowDefinition() { Height = initialRowHeight });
            }

            SetStarRows(grid);
        }

        #endregion

        #region StarRows Attached Dependency Property

        /// <summary>
        /// Comma-separated zero-based row indexes compared as exact text, so " 1" with a space, or
        /// an index past the row count, never matches.
        /// </summary>
        public static readonly DependencyProperty StarRowsProperty =
            DependencyProperty.RegisterAttached(
                "StarRows", typeof(string),
                typeof(GridHelpers),
                new PropertyMetadata(string.Empty, StarRowsChanged));

        public static string GetStarRows(DependencyObject obj) => (string)obj.GetValue(StarRowsProperty);
        public static void SetStarRows(DependencyObject obj, string value) => obj.SetValue(StarRowsProperty, value);

        /// <summary>
        /// An empty new value returns early, so clearing the list leaves rows already star sized as
        /// they are; a non-empty list only ever adds star sizing.
        /// </summary>
        public static void StarRowsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj is not Grid grid || string.IsNullOrEmpty(e.NewValue.ToString()))
            {
                return;
            }

            SetStarRows(grid);
        }

        #endregion

        #region CustomRowHeight Attached Dependency Property

        /// <summary>
        /// Defaults to Auto; used for rows created by RowCount and applied to every existing row
        /// when it changes.
        /// </summary>
        public static readonly DependencyProperty CustomRowHeightProperty =
            DependencyProperty.RegisterAttached(
                "CustomRowHeight",
                typeof(GridLength),
                typeof(GridHelpers),
                new PropertyMetadata(GridLength.Auto, CustomRowHeightChanged));

        public static GridLength GetCustomRowHeight(DependencyObject obj) => (GridLength)obj.GetValue(CustomRowHeightProperty);
        public static void SetCustomRowHeight(DependencyObject obj, GridLength value) => obj.SetValue(CustomRowHeightProperty, value);

        /// <summary>
        /// Overwrites every row height, star rows included, then reapplies the star list so those
        /// rows return to one star.
        /// </summary>
        public static void CustomRowHeightChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj is not Grid grid)
            {
                return;
            }

            foreach (var rowDefinition in grid.RowDefinitions)
            {
                rowDefinition.Height = (GridLength)e.NewValue;
            }

            SetStarRows(grid);
        }

        #endregion

        /// <summary>
        /// Splitting an empty list yields a single empty entry that matches no index, so no row
        /// changes. Rows not listed keep whatever height they already have.
        /// </summary>
        private static void SetStarRows(Grid grid)
        {
            var starRowsArray = GetStarRows(grid).Split(',');

            for (int i = 0; i < grid.RowDefinitions.Count; i++)
            {
                if (starRowsArray.Contains(i.ToString()))
                {
                    grid.RowDefinitions[i].Height = new GridLength(1, GridUnitType.Star);
                }
            }
        }

        #region ColumnCount Attached Dependency Property
        /// <summary>
        /// Column counterpart of RowCount, with the same -1 unset default and negative values
        /// ignored.
        /// </summary>
        public static readonly DependencyProperty ColumnCountProperty =
            DependencyProperty.RegisterAttached(
                "ColumnCount",
                typeof(int),
                typeof(GridHelpers),
                new PropertyMetadata(-1, ColumnCountChanged));

        public static int GetColumnCount(DependencyObject obj)
        {
            return (int)obj.GetValue(ColumnCountProperty);
        }

        public static void SetColumnCount(DependencyObject obj, int value)
        {
            obj.SetValue(ColumnCountProperty, value);
        }

        /// <summary>
        /// Rebuilds all columns at CustomColumnWidth and then applies StarColumns; a count of 0
        /// removes every column definition.
        /// </summary>
        public static void ColumnCountChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj is not Grid grid || (int)e.NewValue < 0)
            {
                return;
            }

            grid.ColumnDefinitions.Clear();

            GridLength initialColumnWidth = GetCustomColumnWidth(grid);

            for (int i = 0; i < (int)e.NewValue; i++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = initialColumnWidth });
            }

            SetStarColumns(grid);
        }
        #endregion

        #region StarColumns Attached Dependency Property

        /// <summary>
        /// Comma-separated zero-based column indexes matched as exact text, like StarRows.
        /// </summary>
        public static readonly DependencyProperty StarColumnsProperty =
            DependencyProperty.RegisterAttached(
                "StarColumns", typeof(string),
                typeof(GridHelpers),
                new PropertyMetadata(string.Empty, StarColumnsChanged));

        public static string GetStarColumns(DependencyObject obj)
        {
            return (string)obj.GetValue(StarColumnsProperty);
        }

        public static void SetStarColumns(DependencyObject obj, string value)
        {
            obj.SetValue(StarColumnsProperty, value);
        }

        /// <summary>
        /// As with rows, clearing the list does not undo star widths already applied.
        /// </summary>
        public static void StarColumnsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj is not Grid grid || string.IsNullOrEmpty(e.NewValue?.ToString()))
            {
                return;
            }

            SetStarColumns(grid);
        }

        #endregion
        #region CustomColumnWidth Attached Dependency Property

        public static readonly DependencyProperty CustomColumnWidthProperty =
            DependencyProperty.RegisterAttached(
                "CustomColumnWidth",
                typeof(GridLength),
                typeof(GridHelpers),
                new PropertyMetadata(GridLength.Auto, CustomColumnWidthChanged));

        public static GridLength GetCustomColumnWidth(DependencyObject obj)
        {
            return (GridLength)obj.GetValue(CustomColumnWidthProperty);
        }

        public static void SetCustomColumnWidth(DependencyObject obj, GridLength value)
        {
            obj.SetValue(CustomColumnWidthProperty, value);
        }

        /// <summary>
        /// Overwrites every column width, then reapplies the star list.
        /// </summary>
        public static void CustomColumnWidthChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj is not Grid grid)
            {
                return;
            }

            foreach (var columnDefinition in grid.ColumnDefinitions)
            {
                columnDefinition.Width = (GridLength)e.NewValue;
            }

            SetStarColumns(grid);
        }

        #endregion
        /// <summary>
        /// Sets the listed columns to one star; unlisted columns keep their width.
        /// </summary>
        private static void SetStarColumns(Grid grid)
        {
            var starColumnsArray = GetStarColumns(grid).Split(',');

            for (int i = 0; i < grid.ColumnDefinitions.Count; i++)
            {
                if (starColumnsArray.Contains(i.ToString()))
                {
                    grid.ColumnDefinitions[i].Width = new GridLength(1, GridUnitType.Star);
                }
            }
        }
    }
}
