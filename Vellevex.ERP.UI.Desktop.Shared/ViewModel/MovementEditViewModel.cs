/*
 * Edits one stock movement in a desktop form. It reloads an existing movement by id, adds article
 * lines through an article picker dialog, picks a kit through a kit picker, removes the
 * grid-selected lines, and saves through the service manager. The movement type decides which
 * columns show, whether picked articles merge into existing rows, and whether a quantity cap is
 * set. Visibility is recomputed on every view-model property change and when the item's
 * MovementType changes. A successful save broadcasts a refresh message for movement lists.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Service;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.Messages;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    partial class MovementEditViewModel : FormViewModelBase<BMovementToEdit>
    {
        /// <summary>
        /// Each field becomes a generated observable property; in this class only SetKitVisibility
        /// and SetMaxQuantityVisibility write them.
        /// </summary>
        [ObservableProperty]
        bool isKitColumnVisible,
             isMaxQuantityVisible,
             isGlobalSelectedKitVisible;
        /// <summary>
        /// Kit applied on save to kit-less lines of Reintegration, Liquidation and VSE movements,
        /// and the default kit offered when picking articles for a Liquidation.
        /// </summary>
        [ObservableProperty]
        Model.DTO.KitToList selectedKit;
        /// <summary>
        /// Hand-written backing field so the property setter can move the CollectionChanged
        /// subscription between collections.
        /// </summary>
        ObservableCollection<BMovementArticleToEdit> selectedMovementArticles;

        #region Construtors

        public MovementEditViewModel()
        {
            // Assigned through the property, not the field, so the change handler gets attached.
            SelectedMovementArticles = [];
        }

        public MovementEditViewModel(Model.DTO.KitToList selectedKit)
        {
            SelectedMovementArticles = [];
            SelectedKit = selectedKit;
        }

        #endregion

        #region Properties

        public override Geometry ViewGeometry => FindGeometry("MoveResizeVariant");

        /// <summary>
        /// A movement without an Id is treated as new; otherwise the title shows its short date.
        /// </summary>
        public override string ViewTitle => ItemToEdit?.Id == null ?
                                             "Nouveau mouvement" : $"Modification du mouvement du {ItemToEdit.MovementDate?.ToShortDateString()}";

        public ObservableCollection<BMovementArticleToEdit> SelectedMovementArticles
        {
            get => selectedMovementArticles;
            set
            {
                // The reference check stops reassigning the same collection from detaching and
                // then adding a second, duplicate subscription.
                var handlewSelectionChanged = !ReferenceEquals(value, selectedMovementArticles);
                if (handlewSelectionChanged && selectedMovementArticles != null)
                    selectedMovementArticles.CollectionChanged -= SelectedMovementArticles_CollectionChanged;
                SetProperty(ref selectedMovementArticles, value);
                if (handlewSelectionChanged && selectedMovementArticles != null)
                    selectedMovementArticles.CollectionChanged += SelectedMovementArticles_CollectionChanged;
            }
        }
                        
        #endregion

        #region Event handlers

        /// <summary>
        /// Adding or removing selected rows re-evaluates whether RemoveArticle can run. Raising the
        /// property change also reaches the OnPropertyChanged override, which re-checks Save.
        /// </summary>
        private void SelectedMovementArticles_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RemoveArticleCommand.NotifyCanExecuteChanged();
            OnPropertyChanged(nameof(SelectedMovementArticles));
        }

        #endregion

        #region Overrides

        public override void OnItemToEditPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            // IsEnabled is re-raised for any change on the edited item, whichever property
            // changed.
            OnPropertyChanged(nameof(IsEnabled));
            if (e.PropertyName == nameof(BMovementToEdit.MovementType))
            {
                SetKitVisibility();
                SetMaxQuantityVisibility();
            }
            
            base.OnItemToEditPropertyChanged(e);
        }

        /// <summary>
        /// Only a movement that already has an Id is reloaded. A new one returns null and keeps the
        /// current ItemToEdit.
        /// </summary>
        protected override async Task<object> RefreshCoreAsync()
        {
            if (ItemToEdit?.Id != null)
            {
                ItemToEdit = await _serviceManager.MovementGetForEditAsync(ItemToEdit.Id.Value);
                return ItemToEdit;
            }
            return null;
        }

        /// <summary>
        /// Example: two lines with quantities null and 3 and no kits sum to 0 + 3 = 3, so Save is
        /// allowed. Lines with only null quantities and no kits sum to 0, so it is refused.
        /// </summary>
        protected override bool CanSave() =>
            ItemToEdit != null &&
            ItemToEdit.MovementType != null &&
            (ItemToEdit.MovementsArticles?.Sum(o => o.Quantity ?? 0) ?? 0) + (ItemToEdit.MovementsKits?.Count ?? 0) > 0;

        protected override async Task<BaseSaveResponse> SaveCoreAsync()
        {
            if (ItemToEdit != null)
            {
                // Lines that already carry a KitId keep it. The others take SelectedKit's Id, or
                // stay null if no kit is selected.
                if ((ItemToEdit.MovementType == MovementType.Reintegration || ItemToEdit.MovementType == MovementType.Liquidation || ItemToEdit.MovementType == MovementType.VSE) && ItemToEdit.MovementsArticles != null)
                {
                    foreach (var item in ItemToEdit.MovementsArticles)
                        if (item.KitId == null)
                            item.KitId = SelectedKit?.Id;
                }
                var res = await base._serviceManager.MovementSaveAsync(ItemToEdit);
                // A null item, a null response or a response with errors all make this method
                // return null. Only a clean response is returned and triggers the refresh message.
                if (res != null && !res.HasErrors)
                {
                    Messenger_SendMessage<RequestRefreshMovements>(new RequestRefreshMovements());
                    return res;
                }
            }
            return null;
        }

        /// <summary>
        /// Every property change re-checks Save and recomputes visibility. The generated setters
        /// raise changes only when a value actually differs, so re-entering this override settles
        /// after one round.
        /// </summary>
        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            SaveCommand.NotifyCanExecuteChanged();
            
            SetKitVisibility();
            SetMaxQuantityVisibility();
            
            base.OnPropertyChanged(e);
        }

        #endregion

        #region Commands

        /// <summary>
        /// Lets the view force Save's can-execute state to be re-evaluated on demand.
        /// </summary>
        [RelayCommand]
        private void CheckSave() => SaveCommand.NotifyCanExecuteChanged();

        AsyncRelayCommand selectKitCommand;
        /// <summary>
        /// Created lazily on first access; CanSelectKit always allows it.
        /// </summary>
        public AsyncRelayCommand SelectKitCommand => selectKitCommand ?? (selectKitCommand = new AsyncRelayCommand(SelectKit, CanSelectKit));

        bool CanSelectKit() => true;
        public async Task SelectKit()
        {
            if (ItemToEdit != null)
            {
                var kitMovesToIgnore = new List<int>() { };
                var vm = new KitSelectViewModel(null, kitMovesToIgnore?.ToArray(), null, null);
                var result = await ShowAsDialogAsync<KitSelectView>(vm);
                if (result != null)
                {
                    // Only the first entry of a non-empty List<object> result is used, and only if
                    // it is a KitToList. Anything else leaves SelectedKit unchanged.
                    if (result is List<object> && (result as List<object>).Count > 0)
                    {
                        var kitToList = (result as List<object>)?.First() as Model.DTO.KitToList;
                        if (kitToList != null)
                            SelectedKit = kitToList;
                    }
                }
            }
        }

        [RelayCommand]
        public async Task SelectArticle()
        {
            if (ItemToEdit != null)
            {
                // Defaults used for VSE, for any unlisted type, and for a Liquidation with no
                // SelectedKit: free add mode, no kit display, no merging.
                int? itemDefaultStoreId = null, itemDefaultKitId = null;
                bool addMode = true, displayKit = false;
                bool sumupStockToExistingRow = false;
                switch (ItemToEdit.MovementType)
                {
                    case MovementType.Input:
                    case MovementType.Output:
                        itemDefaultStoreId = null;
                        itemDefaultKitId = null;
                        addMode = true;
                        displayKit = true;
                        sumupStockToExistingRow = true;
                        break;
                    case MovementType.Transfert:
                    case MovementType.Inventory:
                        itemDefaultStoreId = null;
                        itemDefaultKitId = null;
                        addMode = true;
                        displayKit = false;
                        break;
                    case MovementType.Reintegration:
                        itemDefaultStoreId = null;
                        itemDefaultKitId = null;
                        // Reintegration turns off add mode, so new lines get no MaxQuantity cap.
                        addMode = false;
                        displayKit = true;
                        break;
                    case MovementType.Liquidation:
                        itemDefaultStoreId = null;
                        if (SelectedKit != null)
                        {
                            itemDefaultKitId = SelectedKit.Id;
                            addMode = false;
                            displayKit = true;
                        }
                        break;
                }

                var vm = new ArticleSelectViewModel(null, itemDefaultStoreId, itemDefaultKitId, addMode, displayKit);
                var result = await ShowAsDialogAsync<ArticleSelectView>(vm);
                if (result != null)
                {
                    if (result is List<object>)
                    {
                        foreach (var article in (result as List<object>))
                        {
                            if (article is Model.DTO.ArticleSearchToList item)
                            {
                                if (ItemToEdit.MovementsArticles == null)
                                    ItemToEdit.MovementsArticles = [];
                                // A row matches on the same article and the kit chosen in the
                                // dialog, so one article can have separate rows per kit. Example:
                                // under Input or Output, a matching row with quantity 2 becomes 3,
                                // and a null quantity becomes 1. Under other types the quantity
                                // resets to 1.
                                if (ItemToEdit.MovementsArticles?.FirstOrDefault(o => o.ArticleId == item.Id && o.KitId == vm.SelectedKit?.Id) is BMovementArticleToEdit existingItem)
                                {
                                    var qty = existingItem.Quantity ?? 0;
                                    existingItem.Quantity = sumupStockToExistingRow ? ++qty : 1;
                                }
                                else
                                {
                                    existingItem = new BMovementArticleToEdit
                                    {
                                        ArticleId = item.Id,
                                        ArticleIsActive = item.IsActive,
                                        ArticleCode = item.Code,
                                        ArticleName = item.Name,
                                        ArticleUnitType = item.UnitType,
                                        KitId = vm.SelectedKit?.Id,
                                        KitName = vm.SelectedKit?.Name,
                                        KitDesignation = vm.SelectedKit?.Designation,
                                        KitColor = vm.SelectedKit?.Color,
                                        KitIsActive = vm.SelectedKit?.IsActive ?? false,
                                        MaxQuantity = addMode == false ? null : vm.SelectedKit != null ? item.KitCurrentQuantity : item.StoreCurrentQuantity
                                    };
                                    // Adding to the item's own collection is what makes CanSave
                                    // count the line.
                                    ItemToEdit.MovementsArticles.Add(existingItem);
                                }
                            }
                        }
                    }
                }
            }
        }

        [RelayCommand]
        public void RemoveArticle()
        {
            // Nothing happens unless the movement has lines and at least one row is selected.
            if (ItemToEdit != null &&
                ItemToEdit.MovementsArticles != null &&
                SelectedMovementArticles != null &&
                SelectedMovementArticles.Any())
            {
                // Loops over a copy, so the loop stays valid even if the selection collection
                // changes as rows are removed.
                foreach (var item in SelectedMovementArticles.ToArray())
                {
                    // Selected rows not in the movement's lines are skipped.
                    if (ItemToEdit.MovementsArticles.Contains(item))
                        ItemToEdit.MovementsArticles.Remove(item);
                }
            }
        }

        /// <summary>
        /// Per-line kit columns suit Input, Output, Transfert and Inventory. Reintegration,
        /// Liquidation and VSE use one movement-wide kit instead. Any other type leaves both flags
        /// as they were.
        /// </summary>
        private void SetKitVisibility()
        {
            if (ItemToEdit != null)
            {
                switch (ItemToEdit.MovementType)
                {
                    case MovementType.Input:
                    case MovementType.Output:
                    case MovementType.Transfert:
                    case MovementType.Inventory:
                        IsKitColumnVisible = true;
                        IsGlobalSelectedKitVisible = false;
                        break;
                    case MovementType.Reintegration:
                    case MovementType.Liquidation:
                    case MovementType.VSE:
                        IsKitColumnVisible = false;
                        IsGlobalSelectedKitVisible = true;
                        break;
                }
            }
        }

        /// <summary>
        /// VSE, and any other unlisted type, keeps the previous IsMaxQuantityVisible value because
        /// no case here matches it.
        /// </summary>
        private void SetMaxQuantityVisibility()
        {
            if (ItemToEdit != null)
            {
                switch (ItemToEdit.MovementType)
                {
                    case MovementType.Input:
                    case MovementType.Output:
                    case MovementType.Reintegration:
                    case MovementType.Liquidation:
                        IsMaxQuantityVisible = true;
                        break;
                    case MovementType.Transfert:
                    case MovementType.Inventory:
                        IsMaxQuantityVisible = false;
                        break;
                }
            }
        }

        #endregion
    }
}
