/*
 * A popup that, while loaded, follows its window's moves by briefly changing its horizontal offset
 * whenever the window's location changes.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;


namespace Vellevex.ERP.UI.Desktop.Shared.View.Controls
{
    class CustomPopup : Popup
    {
        private Window _root;

        public CustomPopup()
        {
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Window.GetWindow returns null when the popup is not in a window, and then no move
            // handler is attached.
            _root = Window.GetWindow(this);
            if (_root != null)
            {
                _root.LocationChanged += OnRootLocationChanged;
            }
        }

        /// <summary>
        /// Changing HorizontalOffset by one and restoring it makes the popup re-evaluate its
        /// placement against the moved window.
        /// </summary>
        void OnRootLocationChanged(object sender, EventArgs e)
        {
            var h = HorizontalOffset;
            // "Nudge" the popup
            HorizontalOffset += 1;
            // "Jiggle" the popup back to its original position
            HorizontalOffset = h;
        }

        void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (_root != null)
            {
                _root.LocationChanged -= OnRootLocationChanged;
            }
            // The load handlers are detached too, so a popup loaded again after unloading no
            // longer tracks its window.
            Loaded -= OnLoaded;
            Unloaded -= OnUnloaded;
        }

    }
}
