/*
 * Sets a minimum height on every row of a grid once the grid has loaded.
 */
using System.Windows;
using System.Windows.Controls;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    /// <summary>
    /// Logique d'interaction pour PlanView.xaml
    /// </summary>
    public partial class PlanView : UserControl
    {
        public PlanView() { InitializeComponent(); }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                if (sender is Grid grid)
                {
                    // Rows can still grow with their content but cannot shrink below 24
                    // device-independent units; rows added after Loaded are not affected.
                    const double ROW_HEIGHT = 24d;

                    foreach (RowDefinition row in grid.RowDefinitions)
                    {
                        row.MinHeight = ROW_HEIGHT;
                    }
                }
            }
        }
    }
}
