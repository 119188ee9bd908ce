/*
 * Edit form for a movement made of kits. Refresh reloads an existing movement by Id, SelectKit
 * adds the kits picked in a dialog, and RemoveKit drops the rows selected in the list. CanSave
 * requires a movement with a type and at least one kit. The OnPropertyChanged override re-queries
 * SaveCommand on every property change, so the Save button follows each edit. After a save with no
 * errors, RequestRefreshMovements is broadcast so open movement lists search again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel;
using Vellevex.ERP.Model.Enum;
using CommunityToolkit.Mvvm.Input;
using Vellevex.ERP.UI.Shared.Model;
using Vellevex.ERP.UI.Desktop.Shared.Messages;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Vellevex.ERP.Model.Service.Article;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    internal partial class MovementKitEditViewModel : FormViewModelBase<BMovementToEdit>
    {
        /// <summary>
        /// Backing field for SelectedMovementKits; the setter keeps CollectionChanged attached only
        /// to the collection currently held here.
        /// </summary>
        private ObservableCollection<BMovementKitToEdit> selectedMovementKits;
        public MovementKitEditViewModel()
            :base()
        {
            this.SelectedMovementKits = new ObservableCollection<BMovementKitToEdit>();
        }

        /// <summary>
        /// Only Import and Export are offered, and a new list is built on each read.
        /// </summary>
        public List<MovementType> MovementTypes => new List<MovementType>() { MovementType.Import, MovementType.Export };

        public ObservableCollection<BMovementKitToEdit> SelectedMovementKits
        {
            get => selectedMovementKits;
            set
            {
                // Computed before SetProperty, because after assignment the field already equals
                // value; it detaches the handler from the old collection and avoids subscribing
                // twice when the same collection is assigned again.
                var SetPropertyRequestNotify = value != selectedMovementKits;
                if (SetPropertyRequestNotify && selectedMovementKits != null)
                {
                    selectedMovementKits.CollectionChanged -= SelectedMovementKits_CollectionChanged;
                }
                base.SetProperty(ref selectedMovementKits, value);

                if (SetPropertyRequestNotify & selectedMovementKits != null)
                {
                    selectedMovementKits.CollectionChanged += SelectedMovementKits_CollectionChanged;

                }
            }
        }

        /// <summary>
        /// Contents of the selection changed, so RemoveKitCommand is re-queried; raising
        /// PropertyChanged also reaches the OnPropertyChanged override, which re-queries
        /// SaveCommand.
        /// </summary>
        private void SelectedMovementKits_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.RemoveKitCommand.NotifyCanExecuteChanged();
            OnPropertyChanged(nameof(SelectedMovementKits));
        }

        public override Geometry ViewGeometry => ViewModelBase.FindGeometry("MoveResizeVariant");
        /// <summary>
        /// A null Id marks a movement not yet saved; otherwise the title shows the movement date.
        /// </summary>
        public override string ViewTitle => ItemToEdit?.Id == null ? ("Nouveau mouvement") : ("Modification du mouvement du " + this.ItemToEdit.MovementDate?.ToShortDateString());

        public override void OnItemToEditPropertyChanged(PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(IsEnabled));
            base.OnItemToEditPropertyChanged(e);
        }

        protected override async Task<object> RefreshCoreAsync()
        {
            // Only a movement with an Id is reloaded; a new one keeps its in-memory item and null
            // is returned.
            if (ItemToEdit?.Id != null)
            {
                // Replaces ItemToEdit with the server copy, so a form opened with only an Id
                // receives the full movement here.
                this.ItemToEdit = await this._serviceManager.MovementGetForEditAsync(ItemToEdit.Id.Value);
                return this.ItemToEdit;
            }
            return null;
        }
        protected override bool CanSave()
        {
            if (ItemToEdit == null)
            {
                return false;
            }
            if(!ItemToEdit.MovementType.HasValue)
            {
                return false;
            }
            // A null or empty kit list blocks saving.
            if ((ItemToEdit.MovementsKits?.Count ?? 0) <= 0)
            {
                return false;
            }
            return true;
        }

        protected override async Task<BaseSaveResponse?> SaveCoreAsync()
        {
            if (this.ItemToEdit is not null)
            {
                MovementSaveResponse? res = await this._serviceManager.MovementSaveAsync(this.ItemToEdit);

                // A null response or one with errors returns null and sends no refresh message.
                if (res is not null && !res.HasErrors)
                {
                    //This will say toutes les autres que les données on changés et donc qu'il faut qu'ils ce recharge
                    Messenger_SendMessage(new RequestRefreshMovements());
                    return res;
                }
            }
            return null;
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Runs before the base notification on every property change, keeping the can-execute
            // state of SaveCommand current.
            SaveCommand.NotifyCanExecuteChanged();
            base.OnPropertyChanged(e);
        }

        [RelayCommand]
        private void CheckSave() => SaveCommand.NotifyCanExecuteChanged();

        [RelayCommand]
        public async Task SelectKit()
        {
            if (this.ItemToEdit != null)
            {
                // Stays empty, so the dialog receives an empty id array.
                List<int> ids = new List<int>();

                // The dialog result is used only when it is a List<object>; any other result adds
                // nothing.
                object res = await MovementKitEditViewModel.ShowAsDialogAsync<KitSelectView>(new KitSelectViewModel(null, ids.ToArray(), null, null), null, null);

                if (res != null)
                {
                    if (res is List<object> list)
                    {
                        // OfType skips entries that are not KitToList; kits are not checked
                        // against existing rows, so picking a kit twice adds two rows.
                        foreach (KitToList kit in list.OfType<KitToList>())
                        {
                            // Creates the kit collection on the first pick if the movement has
                            // none.
                            if (this.ItemToEdit.MovementsKits == null)
                            {
                                this.ItemToEdit.MovementsKits = new ObservableCollection<BMovementKitToEdit>();
                            }
                            this.ItemToEdit.MovementsKits?.Add(new BMovementKitToEdit()
                            {
                                KitId = kit.Id,
                                KitName = kit?.Name,
                                KitColor = kit?.Color,
                                NomenclatureId = kit?.Nomenclature?.Id,
                                NomenclatureName = kit?.Nomenclature?.Name,
                                NomenclatureColor = kit?.Nomenclature?.Color,

                            });
                        }
                    }
                }
            }
        }

        [RelayCommand]
        public void RemoveKit()
        {
            // An empty or null selection, or a movement without kits, makes this a no-op.
            if (this.ItemToEdit is not null && this.ItemToEdit.MovementsKits is not null && this.SelectedMovementKits is not null && this.SelectedMovementKits.Any())
            {
                // A copy is iterated so the loop stays valid if removing rows alters
                // SelectedMovementKits while it runs.
                foreach (BMovementKitToEdit movementKit in this.SelectedMovementKits.ToArray())
                {
                    if (this.ItemToEdit.MovementsKits.Contains(movementKit))
                    {
                        this.ItemToEdit.MovementsKits.Remove(movementKit);
                    }
                }
            }
        }
    }
}
