/*
 * Code-behind for a WPF user control that keeps several scroll viewers in step: wheel input is
 * redirected to SV_Master, and reported scroll changes move SV_Days vertically and
 * SV_NomenclaturesKitHeaders horizontally.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    public partial class PlanArticleView : UserControl
    {
        public PlanArticleView()
        {
            InitializeComponent();
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (!e.Handled)
            {
                // Marking the preview event handled stops the inner viewer from scrolling itself,
                // so only SV_Master scrolls, via the copy raised on it.
                e.Handled = true;
                var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta) { RoutedEvent = MouseWheelEvent, Source = sender };
                SV_Master.RaiseEvent(eventArg);
            }
        }

        void SV_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Axes with zero change are skipped so a purely horizontal scroll leaves SV_Days
            // untouched.
            if (e.VerticalChange != 0) SV_Days.ScrollToVerticalOffset(e.VerticalOffset);
            if (e.HorizontalChange != 0) SV_NomenclaturesKitHeaders.ScrollToHorizontalOffset(e.HorizontalOffset);
        }
    }
}
