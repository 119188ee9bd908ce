/*
 * Edit model for switching the state of several quotations at once. It watches the item collection
 * and each item's property changes, so AllItemsValid, which tells whether every pending change can
 * be applied, is re-announced whenever anything could affect it.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Extensions;

namespace Vellevex.ERP.UI.Shared.Model
{
    public class BQuotationSwitchStateToEdit : BObjectWithId
    {
        private ObservableCollection<BQuotationSwitchState>? _items;
        public ObservableCollection<BQuotationSwitchState>? Items
        {
            get { return _items; }
            set
            {
                // Replacing the collection moves the CollectionChanged handler from the old
                // collection to the new one, hooks every item already in it, then re-announces
                // AllItemsValid.
                if (_items != value)
                {
                    if (_items != null)
                        _items.CollectionChanged -= Items_CollectionChanged;
                    SetProperty(ref _items, value);
                    if (_items != null)
                    {
                        _items.CollectionChanged += Items_CollectionChanged;
                        _items.ForEach(o =>
                        {
                            o.PropertyChanged += Items_PropertyChanged;
                        });
                    }
                    OnPropertyChanged(nameof(AllItemsValid));
                }
            }
        }

        private void Items_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove adjust per-item subscriptions; every action, including others
            // such as Reset, still re-announces AllItemsValid.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                if (e.OldItems != null)
                {
                    foreach (BQuotationSwitchState item in e.OldItems)
                    {
                        item.PropertyChanged -= Items_PropertyChanged;
                    }
                }
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                if (e.NewItems != null)
                {
                    foreach (BQuotationSwitchState item in e.NewItems)
                    {
                        item.PropertyChanged += Items_PropertyChanged;
                    }
                }
            }
            OnPropertyChanged(nameof(AllItemsValid));
        }

        private void Items_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(AllItemsValid));
        }

        /// <summary>
        /// False when Items is null; true for an empty collection, because All over no items
        /// succeeds.
        /// </summary>
        public bool AllItemsValid { get { return Items?.All(i => i.IsChangeValid) == true; } }

        public BQuotationSwitchStateToEdit()
        {
            // Assigned through the property setter so the empty collection is hooked before any
            // items are added.
            Items = new ObservableCollection<BQuotationSwitchState>();
        }
    }
}
