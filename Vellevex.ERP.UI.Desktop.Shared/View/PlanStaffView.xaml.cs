/*
 * Sends mouse-wheel input to SV_Master and copies its scroll offsets onto two other panes:
 * vertical onto SV_Days and horizontal onto SV_Staffs, so all three stay aligned.
 */
using HandyControl.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    /// <summary>
    /// Logique d'interaction pour PlanStaffView.xaml
    /// </summary>
    public partial class PlanStaffView : UserControl
    {
        public PlanStaffView() { InitializeComponent(); }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // A wheel event already consumed elsewhere is left alone.
            if (!e.Handled)
            {
                // Handling the original stops the viewer under the mouse from scrolling itself; a
                // new event with the same delta then scrolls SV_Master instead.
                e.Handled = true;
                var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                eventArg.RoutedEvent = MouseWheelEvent;
                eventArg.Source = sender;
                SV_Master.RaiseEvent(eventArg);
            }
        }

        private void SV_Master_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // The zero checks skip axes that did not move.
            if (e.VerticalChange != 0)
                SV_Days.ScrollToVerticalOffset(e.VerticalOffset);

            if (e.HorizontalChange != 0)
                SV_Staffs.ScrollToHorizontalOffset(e.HorizontalOffset);
        }
    }
}
