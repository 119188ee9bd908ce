using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base
{
    /// <summary>
    /// Base class for a ViewModel editing a single item
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract partial class FormViewModelBase<T> : FormViewModelBase
        where T : BObjectWithId
    {
        /// <summary>
        /// Backing field. The ItemToEdit setter moves the PropertyChanged subscription from the old
        /// item to the new one.
        /// </summary>
        private T? _itemToEdit;

        /// <summary>
        /// Can edit the linked items (NEED valid ID for <see cref="ItemToEdit"/>!)
        /// </summary>
        public bool CanEditLinkedItems
        {
            get
            {
                // A null or non-positive Id means the item is not saved yet. Linked items need a
                // stored Id: Id 0 gives false, Id 42 gives true.
                return ItemToEdit?.Id != null && ItemToEdit.Id > 0;
            }
        }

        /// <summary>
        /// ID for this ViewModel that is used in tab system
        /// </summary>
        public override string ViewModelKey => base.ViewModelKey + (ItemToEdit?.Id?.ToString() ?? (_baseViewModelKey ??= Guid.NewGuid().ToString()));

        /// <summary>
        /// Is enabled (only disabled when saving!)
        /// </summary>
        public override bool IsEnabled => base.IsEnabled && !SaveCommand.IsRunning;

        /// <summary>
        /// The item to be edited (add/edit etc)
        /// </summary>
        public T? ItemToEdit
        {
            get => _itemToEdit;
            set
            {
                // Reassigning the same instance does nothing, so it neither resets its changes nor
                // subscribes twice.
                if (_itemToEdit != value)
                {
                    // Unhook the old item first, so edits to a replaced instance no longer reach
                    // this ViewModel.
                    if (_itemToEdit != null)
                    {
                        _itemToEdit.PropertyChanged -= ItemToEdit_PropertyChanged;
                    }

                    SetProperty(ref _itemToEdit, value);

                    if (_itemToEdit != null)
                    {
                        // The item as received becomes the baseline, so HasChanges reports only
                        // edits made in this form. WindowClosing relies on this.
                        _itemToEdit.ResetChanges();
                        _itemToEdit.PropertyChanged += ItemToEdit_PropertyChanged;
                    }

                    // Titles and icon may depend on the item, so they are raised on every change
                    // of item.
                    OnPropertyChanged(nameof(ViewTitle));
                    OnPropertyChanged(nameof(ViewSubtitle));
                    OnPropertyChanged(nameof(ViewGeometry));
                    OnPropertyChanged(nameof(CanEditLinkedItems));
                }
            }
        }

        private void ItemToEdit_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(CanEditLinkedItems));
            OnPropertyChanged(nameof(ViewModelKey));

            // Property changes on the item can change its Id, which feeds both CanEditLinkedItems
            // and ViewModelKey.
            if (sender is not null)
            {
                OnItemToEditPropertyChanged(e);
            }
        }

        /// <summary>
        /// Occurs when a property was changed on the separate entity object, that is attached to this ViewModel.
        /// Does not occur for similar attached entity instances (e.g. if you stored a previous instance in <see cref="ItemToEdit"/>, 
        /// this event won't be fired when the property changes on the old instance!)
        /// </summary>
        /// <param name="e"></param>
        public virtual void OnItemToEditPropertyChanged(PropertyChangedEventArgs e)
        {
            // Default reaction. Overrides should keep raising CanEditLinkedItems or call the base.
            OnPropertyChanged(nameof(CanEditLinkedItems));
        }

        /// <summary>
        /// Cancelling
        /// </summary>
        /// <returns></returns>
        protected override async Task CancelAsync()
        {
            // Starts false. WindowClosing sets it to true when the user refuses to lose pending
            // changes.
            var args = new CancelEventArgs { Cancel = false };
            await WindowClosing(args);

            if (!args.Cancel)
            {
                Result = null;
                // Reset before CloseAction: closing a window raises Closing and runs WindowClosing
                // again, and pending changes would ask a second time.
                ItemToEdit?.ResetChanges();
                CloseAction.Invoke();
                // Clearing the item after closing unhooks its PropertyChanged handler.
                ItemToEdit = null;
            }
        }

        /// <summary>
        /// Saving without closing the window
        /// </summary>
        /// <returns></returns>
        protected override async Task SaveAndStayAsync()
        {
            // SaveAsync reads CloseOnSuccessfulSave, so it is forced to false for this one save
            // and then restored.
            var previousValue = CloseOnSuccessfulSave;
            CloseOnSuccessfulSave = false;

            await SaveAsync();

            CloseOnSuccessfulSave = previousValue;
        }

        /// <summary>
        /// Saving
        /// </summary>
        /// <returns>Saved item id</returns>
        protected override async Task<int?> SaveAsync()
        {
            // Stays null when there is no response, when it has errors, or when it has no
            // SavedItemId.
            int? savedItemId = null;

            //Only refresh after saving item is done
            using (await SavingLock.LockAsync())
            {
                // SavingLock covers the save and the handling of its result, so two saves never
                // overlap.
                var response = await SaveCoreAsync();

                if (response is { } result)
                {
                    // The errors are shown and then cleared. The form stays open, and null is
                    // returned.
                    if (result.HasErrors)
                    {
                        AddErrors(result.Errors);
                        await ShowErrorsAsync(ViewTitle + " - Enregistrement impossible");
                    }
                    else if (result.SavedItemId.HasValue)
                    {
                        savedItemId = result.SavedItemId;

                        //Set ID, if object has ID property
                        if (result.SavedItemId > 0 && ItemToEdit != null)
                        {
                            // Only a positive Id is written back. A zero Id is still returned but
                            // leaves ItemToEdit.Id unchanged.
                            ItemToEdit.Id = result.SavedItemId.Value;
                            OnPropertyChanged(nameof(CanEditLinkedItems));
                            // The saved state becomes the new baseline, so closing after the save
                            // does not warn about changes.
                            ItemToEdit.ResetChanges();
                        }

                        //Close?
                        if (CloseOnSuccessfulSave)
                        {
                            // Cancelled false tells the opener's View_Closed to run its callback
                            // or its refresh.
                            Cancelled = false;
                            // A Result already set by a derived class is kept. Otherwise the
                            // edited item is returned.
                            Result ??= ItemToEdit;
                            CloseAction?.Invoke();
                        }
                        else
                        {
                            //Or get data
                            RefreshCommand.Execute(null);
                        }
                    }
                }
            }

            return savedItemId;
        }

        /// <summary>
        /// Cleanup
        /// </summary>
        protected override void DisposeManaged()
        {
            // Base first, then detach from the current item so it does not keep this ViewModel
            // alive.
            base.DisposeManaged();

            //Unhook events
            if (_itemToEdit != null)
            {
                _itemToEdit.PropertyChanged -= ItemToEdit_PropertyChanged;
            }
        }

        /// <summary>
        /// Refreshing
        /// </summary>
        /// <returns></returns>
        protected override async Task RefreshAsync()
        {
            await base.RefreshAsync();
            // Reloaded data becomes the baseline, so HasChanges is false right after a refresh.
            ItemToEdit?.ResetChanges();
        }

        /// <summary>
        /// Adds a file.
        /// </summary>
        /// <param name="fileName">The filename of the file to add.</param>
        [RelayCommand]
        public virtual Task AddFileAsync(string? fileName)
        {
            // Default is an already-cancelled task. ViewModels that handle files override it.
            return Task.FromCanceled(new CancellationToken(true));
        }

        /// <summary>
        /// Starts the edit operation of the selected file.
        /// </summary>
        [RelayCommand]
        public virtual Task EditFileAsync()
        {
            return Task.FromCanceled(new CancellationToken(true));
        }

        /// <summary>
        /// Deletes the file.
        /// </summary>
        [RelayCommand]
        public virtual Task DeleteFileAsync()
        {
            return Task.FromCanceled(new CancellationToken(true));
        }

        /// <summary>
        /// When the user is trying to close the window (e.g. X button)
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public override async Task WindowClosing(CancelEventArgs e)
        {
            // With no item or no pending change, the window closes without a prompt.
            if (ItemToEdit != null && ItemToEdit.HasChanges)
            {
                //Cancel from closing?
                if (!await ConfirmAsync("Fermer la fenêtre ?", "Vous avez des changements en attente! Êtes-vous sûr de vouloir fermer cette fenêtre ? "))
                {
                    // Keeps the window open; CancelAsync also reads this flag and stays open.
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Close on successful save automatically (disable this for opening multiple records at once!)
        /// </summary>
        public bool CloseOnSuccessfulSave { get; set; } = true;

        /// <summary>
        /// Generated once and reused, so an unsaved item keeps a stable key. After saving, the key
        /// becomes the type name plus Id, e.g. "CustomerEditViewModel42".
        /// </summary>
        private string? _baseViewModelKey;

        [ObservableProperty]
        private ObservableCollection<BArticleAppFileToEdit> appFiles = new();
    }
}
