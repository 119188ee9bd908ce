using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.UI.Shared.Model.Base
{
    /// <summary>
    /// Élément d'une liste à cocher (filtres) : l'élément et sa case
    /// </summary>
    public partial class SelectableItem<T> : ObservableObject
        where T : ObjectWithId
    {
        [ObservableProperty]
        private bool isSelected;

        /// <summary>
        /// Fixed at construction. Change the check box through IsSelected, not by swapping the
        /// item.
        /// </summary>
        public T ItemToSelect { get; }

        /// <summary>
        /// Read through ItemToSelect on every access, so a null item makes this throw.
        /// </summary>
        public int Id => ItemToSelect.Id;

        /// <summary>
        /// The item is not checked for null here; Id relies on it being set.
        /// </summary>
        public SelectableItem(T item)
        {
            ItemToSelect = item;
        }
    }
}
