/*
 * Runs the customer edit form. The constructor seeds ItemToEdit with only an id, and OnLoadedAsync
 * calls RefreshCoreAsync, which loads the lookup lists, replaces ItemToEdit with the stored
 * customer when one is found, and builds the files sub-view-model. Address and contact commands
 * open edit dialogs or delete through the service manager, then reload the customer's lists in
 * place. The SelectedAddresses and SelectedContacts collections hold the rows picked in the view;
 * their CollectionChanged handlers re-evaluate command availability, and parameterless or
 * null-parameter commands fall back to them. Dragging or dropping files switches to the files tab
 * and forwards the first path to FilesVM.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using HandyControl.Tools.Extension;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using System.Threading.Tasks;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Customer;
using Vellevex.ERP.UI.Shared.Model;
using System.Collections.Specialized;
using Vellevex.ERP.Model.Service.Base;
using System.Linq;
using System.ComponentModel;
using GongSolutions.Wpf.DragDrop;


namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    internal partial class CustomerEditViewModel : FormViewModelBase<BCustomerToEdit>, IDropTarget
    {
        /// <summary>
        /// Replaced with a new collection on each category refresh rather than updated in place.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<CustomerCategoryToList> customerCategories;
        private ObservableCollection<PaymentModeToList> _paymentModes;
        private ObservableCollection<VATRateToList> _vatRates;
        private ObservableCollection<RIBToList> _ribs;
        /// <summary>
        /// Backing field for the rows picked in the view; edit, delete and set-default address
        /// actions read it when no explicit address is given.
        /// </summary>
        private ObservableCollection<AddressToList> _selectedAddresses;
        private ObservableCollection<ContactToList> _selectedContacts;

        private AsyncRelayCommand addAddressCommand;
        private AsyncRelayCommand editAddressCommand;
        private AsyncRelayCommand<AddressToList> deleteAddressCommand;

        private AsyncRelayCommand addContactCommand;
        private AsyncRelayCommand editContactCommand;
        private AsyncRelayCommand<ContactToList> deleteContactCommand;
        [ObservableProperty]
        private CustomerAppFilesViewModel filesVM;
        /// <summary>
        /// Tab index selected whenever files are dragged over or dropped onto the form.
        /// </summary>
        private const int FILETABINDEX = 3;

        public override Geometry ViewGeometry => FindGeometry("BriefcaseAccount");
        public override string ViewTitle
        {
            get
            {
                // A null Id marks a customer that has not been saved yet.
                if (ItemToEdit?.Id == null)
                    return "Nouveau client";

                return "Modification d'un client";
            }
        }
        public override string ViewSubtitle
        {
            get
            {
                if (ItemToEdit?.Id == null)
                    return "Création";

                // For an existing customer the subtitle is its name, or an empty string when the
                // name is null.
                return ItemToEdit.Name ?? "";
            }
        }



        public ObservableCollection<PaymentModeToList> PaymentModes { get => _paymentModes; set => SetProperty(ref _paymentModes, value); }
        public ObservableCollection<VATRateToList> VATRates { get => _vatRates; set => SetProperty(ref _vatRates, value); }
        public ObservableCollection<RIBToList> RIBs { get => _ribs; set => SetProperty(ref _ribs, value); }

        public ObservableCollection<AddressToList> SelectedAddresses
        {
            get => _selectedAddresses;
            set
            {

                // The handler is attached only when the field goes from null to a collection,
                // which the constructor does once; assigning another collection later attaches
                // nothing to it.
                var requiresEventRaising = _selectedAddresses == null && value != null;
                SetProperty(ref _selectedAddresses, value);
                if (requiresEventRaising && _selectedAddresses != null)
                {
                    _selectedAddresses.CollectionChanged += HandleSelectedAddressesChanged;
                }

                //Then raise event.
                OnPropertyChanged(nameof(SelectedAddresses));
            }
        }

        /// <summary>
        /// Edit, delete and set-default availability depend on the selection count or its first
        /// item, so every address command re-checks CanExecute on each selection change.
        /// </summary>
        private void HandleSelectedAddressesChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(nameof(SelectedAddresses));
            this.AddAddressCommand.NotifyCanExecuteChanged();
            this.EditAddressCommand.NotifyCanExecuteChanged();
            this.DeleteAddressCommand.NotifyCanExecuteChanged();
            this.SetDefaultAddressCommand.NotifyCanExecuteChanged();
        }

        public ObservableCollection<ContactToList> SelectedContacts
        {
            get => _selectedContacts;
            set
            {

                var requiresEventRaising = _selectedContacts == null && value != null;
                SetProperty(ref _selectedContacts, value);
                if (requiresEventRaising && _selectedContacts != null)
                {
                    _selectedContacts.CollectionChanged += HandleSelectedContactsChanged;
                }

                //Then raise event.
                OnPropertyChanged(nameof(SelectedContacts));
            }
        }

        /// <summary>
        /// Same pattern as the address handler, for the three contact commands.
        /// </summary>
        private void HandleSelectedContactsChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(nameof(SelectedContacts));
            this.AddContactCommand.NotifyCanExecuteChanged();
            this.EditContactCommand.NotifyCanExecuteChanged();
            this.DeleteContactCommand.NotifyCanExecuteChanged();
        }






        /// <summary>
        /// The selection collections go through their setters so their change handlers get
        /// attached. A null customerId gives a new customer; the full record is fetched later in
        /// RefreshCoreAsync.
        /// </summary>
        public CustomerEditViewModel(int? customerId = null)
        {
            SelectedAddresses = new();
            SelectedContacts = new();
            ItemToEdit = new BCustomerToEdit()
            {
                Id = customerId
            };

        }

        /// <summary>
        /// Any change on the edited customer re-raises CanEditLinkedItems, so bindings to it
        /// refresh whenever ItemToEdit changes.
        /// </summary>
        public override void OnItemToEditPropertyChanged(PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(CanEditLinkedItems));
        }

        /// <summary>
        /// The four lookup lists load one after another, each awaited. Passing null to the category
        /// refresh selects nothing. If the fetch returns null, the seeded ItemToEdit with only its
        /// Id is kept. InitFiles runs last because it reads the Id.
        /// </summary>
        protected override async Task<object?> RefreshCoreAsync()
        {
            await RefreshPaymentModes();
            await RefreshVATRates();
            await RefreshRIBs();
            await RefreshCategoriesAsync(null);

            if (ItemToEdit?.Id != null)
            {
                var customer = await _serviceManager.CustomerGetForEditAsync(ItemToEdit.Id);
                if (customer != null)
                    ItemToEdit = customer;

            }

            InitFiles();
            return null;
        }

        /// <summary>
        /// A new customer gets no files view-model because one is built from the customer id. An
        /// existing customer gets a fresh one whose refresh command runs at once.
        /// </summary>
        private void InitFiles()
        {
            FilesVM = ItemToEdit?.Id == null ?
                null :
                new CustomerAppFilesViewModel(ItemToEdit.Id.Value);

            FilesVM?.RefreshCommand?.Execute(null);
        }

        /// <summary>
        /// On success the list is rebuilt with a "&lt;par défaut&gt;" entry at index 0. If the
        /// result or its Items is null, the previous list stays.
        /// </summary>
        private async Task RefreshPaymentModes()
        {
            var searchResult = await _serviceManager.PaymentModesSearchAsync(null, true);
            if (searchResult?.Items != null)
            {
                PaymentModes = new ObservableCollection<PaymentModeToList>(searchResult.Items);
                PaymentModes.Insert(0, new PaymentModeToList
                {
                    Designation = "<par défaut>",

                });
            }
        }

        /// <summary>
        /// Same rebuild pattern as payment modes: the placeholder rate goes at index 0, and a null
        /// result keeps the old list.
        /// </summary>
        private async Task RefreshVATRates()
        {
            var searchResult = await _serviceManager.VATRatesSearchAsync(null, true);
            if (searchResult?.Items != null)
            {
                VATRates = new ObservableCollection<VATRateToList>(searchResult.Items);
                VATRates.Insert(0, new VATRateToList("<par défaut>"));
            }
        }
        /// <summary>
        /// Same pattern again, with the placeholder RIB named "&lt;par défaut&gt;" at index 0.
        /// </summary>
        private async Task RefreshRIBs()
        {
            var searchResult = await _serviceManager.RIBsSearchAsync(null, true);
            if (searchResult?.Items != null)
            {
                RIBs = new ObservableCollection<RIBToList>(searchResult.Items);

                RIBs.Insert(0, new RIBToList
                {
                    Name = "<par défaut>",

                });
            }
        }
        /// <summary>
        /// After reloading, a non-null customerCategoryIdToSelect becomes the edited customer's
        /// category. AddCategoryAsync uses this to select a category just created. Null leaves the
        /// current category as it is.
        /// </summary>
        private async Task RefreshCategoriesAsync(int? customerCategoryIdToSelect)
        {
            var searchResult = await _serviceManager.CustomerCategoriesSearchAsync(null, true);
            if (searchResult?.Items != null)
            {
                CustomerCategories = new ObservableCollection<CustomerCategoryToList>(searchResult.Items);
            }

            if (ItemToEdit != null && customerCategoryIdToSelect != null)
                this.ItemToEdit.CustomerCategoryId = customerCategoryIdToSelect.Value;
        }
        /// <summary>
        /// Works only for a saved customer. The bound Addresses collection is cleared and refilled
        /// rather than replaced, so the view keeps the same instance. A null search result leaves
        /// it untouched.
        /// </summary>
        public async Task RefreshAddressesAsync()
        {
            if (ItemToEdit?.Id != null)
            {
                var searchResult = await _serviceManager.AddressesSearchAsync(null, ItemToEdit?.Id);
                if (searchResult != null)
                {
                    ItemToEdit?.Addresses?.Clear();

                    ItemToEdit?.Addresses?.AddRange(searchResult.Items);
                }
            }
        }
        /// <summary>
        /// Same in-place clear-and-refill as addresses, applied to the customer's contacts.
        /// </summary>
        public async Task RefreshContactsAsync()
        {
            if (ItemToEdit?.Id != null)
            {
                var searchResult = await _serviceManager.ContactsSearchAsync(null, ItemToEdit?.Id);
                if (searchResult != null)
                {
                    ItemToEdit?.Contacts?.Clear();
                    ItemToEdit?.Contacts?.AddRange(searchResult.Items);
                }
            }
        }



        /// <summary>
        /// The load hook simply runs the full refresh and discards its result.
        /// </summary>
        protected override async Task OnLoadedAsync()
        {
            await RefreshCoreAsync();
        }























        //Addresses :
        public AsyncRelayCommand AddAddressCommand => addAddressCommand ?? (addAddressCommand = new AsyncRelayCommand(AddAddress, CanAddAddress));

        /// <summary>
        /// Always enabled; AddAddress itself does nothing for an unsaved customer.
        /// </summary>
        private bool CanAddAddress()
        {
            return true;
        }
        /// <summary>
        /// Opens the address dialog with a null address id and the customer id. The list is
        /// reloaded only when the dialog returns a BAddressToEdit, so any other result leaves it
        /// unchanged.
        /// </summary>
        public async Task AddAddress()
        {
            if (ItemToEdit?.Id != null)
            {
                var uniqueIndentification = ItemToEdit.Id;
                var result = await ViewModelBase.ShowAsDialogAsync<AddressEditView>(new AddressEditViewModel(null, uniqueIndentification));
                if (result is not null && result is BAddressToEdit)
                {
                    await this.RefreshAddressesAsync();
                }
            }
        }

        public AsyncRelayCommand EditAddressCommand => editAddressCommand ?? (editAddressCommand = new AsyncRelayCommand(EditAddress, CanEditAddress));

        /// <summary>
        /// Exactly one selected address is required; zero or several disable editing.
        /// </summary>
        private bool CanEditAddress()
        {
            return this.SelectedAddresses != null && this.SelectedAddresses.Count == 1;
        }

        public async Task EditAddress()
        {
            if (SelectedAddresses != null && SelectedAddresses.Count == 1)
            {
                // Passes the selected address id and a null customer id.
                var result = await ViewModelBase.ShowAsDialogAsync<AddressEditView>(new AddressEditViewModel(SelectedAddresses[0].Id, null));
                if (result is not null && result is BAddressToEdit)
                {
                    await this.RefreshAddressesAsync();
                }
            }
        }
        public AsyncRelayCommand<AddressToList> DeleteAddressCommand => deleteAddressCommand ?? (deleteAddressCommand = new AsyncRelayCommand<AddressToList>(DeleteAddressAsync, CanDeleteAddress));

        /// <summary>
        /// Enabled when the command gets an explicit address, or otherwise when exactly one address
        /// is selected.
        /// </summary>
        private bool CanDeleteAddress(AddressToList address)
        {
            return ItemToEdit != null && (address != null || (this.SelectedAddresses != null && this.SelectedAddresses.Count == 1));
        }

        public async Task DeleteAddressAsync(AddressToList address)
        {
            // With no parameter, the first selected address is used.
            address ??= SelectedAddresses?.FirstOrDefault();
            if (address != null)
            {
                // The label shows the zip code and city, for example "l'adresse [75001 Paris]".
                // The actual delete call is handed to ConfirmDeletionAndActAsync as a callback.
                await this.ConfirmDeletionAndActAsync($"l'adresse [{address.ZipCode} {address.City}]", async () => await _serviceManager.AddressDeleteAsync(address.Id));
            }
        }

        /// <summary>
        /// The attribute generates SetDefaultAddressCommand, which the selection handler re-checks,
        /// and guards it with CanDefaultAddress.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanDefaultAddress))]
        private async Task SetDefaultAddressAsync(AddressToList obj)
        {
            obj ??= SelectedAddresses?.FirstOrDefault();
            if (obj != null)
            {
                // After the service marks the address as default, the list is reloaded so the
                // default flags match the stored state.
                await _serviceManager.AddressUpdateCustomerDefaultAsync(obj.Id, true);
                await RefreshAddressesAsync();
            }
        }

        /// <summary>
        /// Uses the same first-selected fallback as the command, and is disabled when the address
        /// is already the default.
        /// </summary>
        private bool CanDefaultAddress(AddressToList obj)
        {
            obj ??= SelectedAddresses?.FirstOrDefault();
            return obj != null && !obj.IsCustomerDefault;
        }
        //Contacts :
        public AsyncRelayCommand AddContactCommand => addContactCommand ?? (addContactCommand = new AsyncRelayCommand(AddContact, CanAddContact));

        /// <summary>
        /// Always enabled; AddContact itself does nothing for an unsaved customer.
        /// </summary>
        private bool CanAddContact()
        {
            return true;
        }
        /// <summary>
        /// Opens the contact dialog with a null contact id and the customer id, and reloads
        /// contacts only when the dialog returns a BContactToEdit.
        /// </summary>
        public async Task AddContact()
        {
            if (ItemToEdit?.Id != null)
            {
                var uniqueIndentification = ItemToEdit.Id;
                var result = await ViewModelBase.ShowAsDialogAsync<ContactEditView>(new ContactEditViewModel(null, uniqueIndentification));
                if (result is not null && result is BContactToEdit)
                {
                    await this.RefreshContactsAsync();
                }
            }
        }

        public AsyncRelayCommand EditContactCommand => editContactCommand ?? (editContactCommand = new AsyncRelayCommand(EditContact, CanEditContact));

        /// <summary>
        /// Unlike CanEditAddress, this also requires a non-null ItemToEdit.
        /// </summary>
        private bool CanEditContact()
        {
            return this.ItemToEdit != null && this.SelectedContacts != null && this.SelectedContacts.Count == 1;
        }

        public async Task EditContact()
        {
            if (SelectedContacts != null && SelectedContacts.Count == 1)
            {
                // Passes the selected contact id and a null customer id.
                var result = await ViewModelBase.ShowAsDialogAsync<ContactEditView>(new ContactEditViewModel(SelectedContacts[0].Id, null));
                if (result is not null && result is BContactToEdit)
                {
                    await this.RefreshContactsAsync();
                }
            }
        }
        public AsyncRelayCommand<ContactToList> DeleteContactCommand => deleteContactCommand ?? (deleteContactCommand = new AsyncRelayCommand<ContactToList>(DeleteContactAsync, CanDeleteContact));

        /// <summary>
        /// Same rule as CanDeleteAddress: an explicit contact, or exactly one selected.
        /// </summary>
        private bool CanDeleteContact(ContactToList contact)
        {
            return ItemToEdit != null && (contact != null || (this.SelectedContacts != null && this.SelectedContacts.Count == 1));
        }

        public async Task DeleteContactAsync(ContactToList contact)
        {
            // With no parameter, the first selected contact is used.
            contact ??= SelectedContacts?.FirstOrDefault();
            if (contact != null)
            {
                // The label reads like "le contact [Name - Function]" built from the contact's
                // fields.
                await this.ConfirmDeletionAndActAsync($"le contact [{contact.Name} - {contact.Function}]", async () => await _serviceManager.ContactDeleteAsync(contact.Id));
            }
        }


        /// <summary>
        /// Returns null when there is no customer to save; otherwise the service's save response is
        /// returned.
        /// </summary>
        protected override async Task<BaseSaveResponse?> SaveCoreAsync()
        {
            if (ItemToEdit != null)
            {
                return await _serviceManager.CustomerSaveAsync(ItemToEdit);
            }
            return null;
        }
        /// <summary>
        /// Generates AddCategoryCommand. It opens a category window for a new category, and on a
        /// successful close reloads the list and selects the new category's id.
        /// </summary>
        [RelayCommand]
        private async Task AddCategoryAsync()
        {
            var vm = new CustomerCategoryEditViewModel(null);
            await this.ShowAsWindowAsync<CustomerCategoryEditView>(vm, actionToPerformIfClosedSuccessfully: async () =>
            {
                await RefreshCategoriesAsync(vm.ItemToEdit?.Id);
            });



        }
        /// <summary>
        /// The insert adorner is always set. Only a file-drop payload switches to the files tab and
        /// allows Copy; for other data the effects are left as they are.
        /// </summary>
        public void DragOver(IDropInfo dropInfo)
        {
            dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
            // VALIDATE THE OBJECT BEING DRAGGED.
            if (dropInfo.Data is IDataObject dataObject && dataObject.GetDataPresent(DataFormats.FileDrop))
            {
                SelectTabByIndex(FILETABINDEX);

                dropInfo.Effects = DragDropEffects.Copy;
            }
        }

        public void Drop(IDropInfo dropInfo)
        {
            // Only the first dropped path is used, so dropping three files adds files[0] alone.
            // For a new customer FilesVM is null: the tab is still selected but nothing is added.
            if (dropInfo.Data is DataObject dataObject && dataObject.ContainsFileDropList())
            {
                var files = dataObject.GetFileDropList();
                if (files.Count > 0)
                {
                    var onlyFile = files[0];
                    if (!string.IsNullOrWhiteSpace(onlyFile))
                    {
                        SelectTabByIndex(FILETABINDEX);
                        FilesVM?.AddFileCommand?.Execute(onlyFile);
                    }
                }
            }
        }
    }
}
