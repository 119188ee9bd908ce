/*
 * Keeps a Selector's selected items and a view-model list in step through an attached property.
 * Setting the property detaches any earlier Synchronizer, which is kept in a private attached
 * property. It then attaches a new one to the control's SelectionChanged event and, when the list
 * raises change notifications, to its CollectionChanged event. Each handler copies a change to the
 * other side, while the shared isSynchronizing flag keeps the resulting event from echoing back.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Vellevex.ERP.UI.Desktop.Shared.View.Controls
{
    /// <summary>
    /// Lie les éléments sélectionnés d'une liste (DataGrid, ListBox) à une collection du ViewModel, dans les deux sens
    /// (ex. <c>controls:SelectedItemsHelper.SelectedItems="{Binding SelectedItems}"</c>)
    /// </summary>
    public static class SelectedItemsHelper
    {
        #region SelectedItems Attached Dependency Property

        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.RegisterAttached(
                "SelectedItems",
                typeof(IList),
                typeof(SelectedItemsHelper),
                new PropertyMetadata(null, SelectedItemsChanged));

        /// <summary>
        /// Keeps the Synchronizer of each control so it can be detached when the binding changes or
        /// is cleared. Without it, old handlers would keep copying changes into a list that is no
        /// longer bound.
        /// </summary>
        private static readonly DependencyProperty SynchronizerProperty =
            DependencyProperty.RegisterAttached("Synchronizer", typeof(Synchronizer), typeof(SelectedItemsHelper));

        public static IList? GetSelectedItems(DependencyObject obj) => (IList?)obj.GetValue(SelectedItemsProperty);
        public static void SetSelectedItems(DependencyObject obj, IList? value) => obj.SetValue(SelectedItemsProperty, value);

        private static void SelectedItemsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // On anything other than a Selector, the property value is stored but has no effect.
            if (obj is not Selector selector)
            {
                return;
            }

            (selector.GetValue(SynchronizerProperty) as Synchronizer)?.Detach();
            // A null or non-IList value leaves no synchronizer, which stops syncing in both
            // directions. Attaching copies nothing at first: items already in the list or already
            // selected stay unsynced until the next change on either side.
            selector.SetValue(SynchronizerProperty, e.NewValue is IList list ? new Synchronizer(selector, list) : null);
        }

        #endregion

        private sealed class Synchronizer
        {
            private readonly Selector selector;
            private readonly IList list;
            /// <summary>
            /// Set while one side is being updated from the other, so the event this raises on the
            /// other side is ignored instead of being copied back.
            /// </summary>
            private bool isSynchronizing;

            public Synchronizer(Selector selector, IList list)
            {
                this.selector = selector;
                this.list = list;
                selector.SelectionChanged += Selector_SelectionChanged;
                if (list is INotifyCollectionChanged observableList)
                {
                    observableList.CollectionChanged += List_CollectionChanged;
                }
            }

            public void Detach()
            {
                selector.SelectionChanged -= Selector_SelectionChanged;
                if (list is INotifyCollectionChanged observableList)
                {
                    observableList.CollectionChanged -= List_CollectionChanged;
                }
            }

            /// <summary>
            /// Precondition: the selector is a MultiSelector, such as a DataGrid, or a ListBox.
            /// Otherwise the cast throws InvalidCastException.
            /// </summary>
            private IList ControlSelectedItems => selector is MultiSelector multiSelector ? multiSelector.SelectedItems : ((ListBox)selector).SelectedItems;

            private void Selector_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
                // Les listes déroulantes des cellules remontent aussi leur SelectionChanged
                if (isSynchronizing || e.OriginalSource != selector)
                {
                    return;
                }

                isSynchronizing = true;
                // Removals are applied before additions, so an item reported in both lists by one
                // event ends up in the list.
                foreach (var item in e.RemovedItems)
                {
                    list.Remove(item);
                }
                foreach (var item in e.AddedItems)
                {
                    // The Contains check keeps each item at most once in the view-model list.
                    if (!list.Contains(item))
                    {
                        list.Add(item);
                    }
                }
                isSynchronizing = false;
            }

            private void List_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
            {
                if (isSynchronizing)
                {
                    return;
                }

                isSynchronizing = true;
                var selectedItems = ControlSelectedItems;
                // A Reset event carries no OldItems, so the control's selection is cleared
                // outright; for example, calling Clear on an ObservableCollection empties the
                // selection.
                if (e.Action == NotifyCollectionChangedAction.Reset)
                {
                    selectedItems.Clear();
                }
                foreach (var item in e.OldItems ?? Array.Empty<object>())
                {
                    selectedItems.Remove(item);
                }
                foreach (var item in e.NewItems ?? Array.Empty<object>())
                {
                    // When nothing is selected yet, the first new item is set through SelectedItem
                    // and the following items are added to SelectedItems. For example, adding A
                    // and B in one event to an empty selection selects A, then adds B.
                    if (selectedItems.Count == 0)
                    {
                        selector.SelectedItem = item;
                    }
                    else if (!selectedItems.Contains(item))
                    {
                        selectedItems.Add(item);
                    }
                }
                isSynchronizing = false;
            }
        }
    }
}
