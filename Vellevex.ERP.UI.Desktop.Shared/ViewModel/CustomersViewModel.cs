/*
 * Drives the customer list screen. Customers are sorted by name, code or postal code and filtered
 * by text and by checked customer categories. Add opens a new edit window, edit goes through the
 * open-customer command, and delete makes a service call behind a confirmation. Loading only runs
 * the refresh, which rebuilds the category filters from the service and drops earlier checks. Each
 * category item is wired to OnFilterChanged, so checking one re-filters the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.UI.Shared.Model;
using Vellevex.ERP.UI.Desktop.Shared.View;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Windows.Media;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Service.Article;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.Model.Extensions;
using static Vellevex.ERP.UI.Shared.Extensions.MailHelper;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public partial class CustomersViewModel : ListViewModelBase<CustomerToList>
    {
        [ObservableProperty]
        private ObservableCollection<BCustomerCategoryToSelect> categories;
        public override string ViewTitle => "Clients";
        /// <summary>
        /// The icon is looked up by the resource key "BriefcaseAccount".
        /// </summary>
        public override Geometry ViewGeometry => FindGeometry("BriefcaseAccount");

        /// <summary>
        /// The third sort key is the address display member, which is offered to users under the
        /// postal-code label.
        /// </summary>
        public override IReadOnlyList<SortMemberValue> SortMembers => [
            new SortMemberValue("Name", "Nom" ),
            new SortMemberValue("CustomerCode", "Code" ),
            new SortMemberValue("AddressesForDisplayInDatagrid", "Code postal" ),
        ];

        public CustomersViewModel() : base()
        {
        }

        /// <summary>
        /// Lors du premier chargement
        /// </summary>
        /// <returns></returns> 
        protected override async Task OnLoadedAsync()
        {
            await RefreshCommand.ExecuteAsync(null);
        }

        #region Surcharges
        /// <summary>
        /// Ajout d'un client
        /// </summary>
        /// <returns></returns>
        protected override async Task AddAsync()
        {
            // A new CustomerEditViewModel is created for each add, so the edit window shares no
            // view model with this list.
            await ShowAsWindowAsync<CustomerEditView>(new CustomerEditViewModel());
        }

        /// <summary>
        /// Supprimer les clients sélectionné par l'utilisateur
        /// </summary>
        /// <returns></returns>
        protected override async Task DeleteAsync(CustomerToList? obj)
        {
            // Without an argument the current SelectedItem is used, so the command acts on either
            // a passed row or the selection.
            obj = obj ?? SelectedItem;
            // A null target or an inactive customer is skipped without any message. Only an active
            // one reaches the confirmation, which is labelled with the customer name.
            if (obj != null && obj.IsActive)
            {
                await ConfirmDeletionAndActAsync("le client " + obj.Name!, async () =>
                {
                    // The service call is handed to ConfirmDeletionAndActAsync as a callback
                    // rather than run directly.
                    await _serviceManager.CustomerDeleteAsync(obj.Id);
                });
            }
        }

        protected override async Task EditAsync(CustomerToList? obj)
        {
            obj = obj ?? SelectedItem;
            if (obj != null)
            {
                // Editing passes only the customer Id to OpenCustomerCommand, not the row object.
                await OpenCustomerCommand.ExecuteAsync(obj.Id);
            }
        }

        protected override async Task<object?> RefreshCoreAsync()
        {
            //reset filtre
            await RefreshCustomerCategoriesAsync();
            return Task.FromResult<object?>(null);
        }

        private async Task RefreshCustomerCategoriesAsync()
        {
            // A null response or null Items yields an empty collection, so the subscription loop
            // and later searches always have a list.
            CustomerCategoriesSearchResponse response = await _serviceManager.CustomerCategoriesSearchAsync(null, true);
            if (response != null && response.Items != null)
                Categories = new ObservableCollection<BCustomerCategoryToSelect>(response.Items.Select(o => new BCustomerCategoryToSelect(o)));
            else
                Categories = new ObservableCollection<BCustomerCategoryToSelect>();

            //set event
            Categories.ForEach(c =>
            {
                // Detaching before attaching keeps at most one handler per category item.
                c.PropertyChanged -= CustomerCategory_PropertyChanged;
                c.PropertyChanged += CustomerCategory_PropertyChanged;
            });
        }
        private void CustomerCategory_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on a category re-filters, not only a change to its checked
            // state.
            OnFilterChanged();
        }

        /// <summary>
        /// Rechercher les clients selon le filtre
        /// </summary>
        public override async Task<BaseSearchResponse<CustomerToList>> SearchCoreAsync() => await _serviceManager.CustomerSearchAsync(
                Filter,
                null,
                null,
                Categories?.Where(o => o.IsSelected)?.Select(o => o.Id)?.ToArray(),
                GetPaginationRequest());

        /// <summary>
        /// lors de la sélection du client
        /// </summary>
        protected override void OnSelectionChanged()
        {
        }

        #endregion
    }
}
