/*
 * Backs a dialog for picking an address, optionally narrowed to one customer and by active state.
 * Two constructors execute RefreshCommand at once. The third is given a list of addresses and
 * shows it without calling the service. SearchCoreAsync passes the text filter, CustomerId,
 * FilterIsActive and the pagination request to the address search service. RefreshCoreAsync loads
 * nothing itself.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public partial class AddressSelectViewModel : ListSelectDialogViewModelBase<AddressToList>
    {
        // represent the currently used IsActive filter.
        [ObservableProperty]
        private bool? filterIsActive;

        // represent the currently used CustomerId filter
        [ObservableProperty]
        private int? customerId;

        /// <summary>
        /// Name is the only sort option, and a new array is built on each read.
        /// </summary>
        public override IReadOnlyList<SortMemberValue> SortMembers => new SortMemberValue[]
        {
            new SortMemberValue(nameof(AddressToList.Name), "Nom de l'adresse")
        };

        // constructor
        public AddressSelectViewModel() : base(true, true)
        {
            // CustomerId stays null here, so this first search carries no customer filter.
            this.RefreshCommand.Execute(null);
        }


        // constructor
        public AddressSelectViewModel(int? customerId) : base(true, true)
        {
            // CustomerId is set before the refresh, so the first search is already narrowed to
            // that customer.
            this.CustomerId = customerId;
            this.RefreshCommand.Execute(null);
        }

        // constructor
        public AddressSelectViewModel(int? customerId, IEnumerable<AddressToList> addresses) : base(true, true)
        {
            this.CustomerId = customerId;
            // Items is filled straight from the given addresses and no refresh runs, so the list
            // shows exactly what the caller passed.
            this.Items = new(addresses);
        }

        /// <summary>
        /// search in data matching with filter and customer settings.
        /// </summary>
        public async override Task<BaseSearchResponse<AddressToList>> SearchCoreAsync()
            => await this._serviceManager.AddressesSearchAsync(this.Filter, this.CustomerId, this.FilterIsActive, null , this.GetPaginationRequest());

        /// <summary>
        /// Nothing is loaded here; the list comes from the constructors and SearchCoreAsync.
        /// </summary>
        protected override async Task<Object> RefreshCoreAsync()
            => await Task.FromResult<Object>(null);
    }
}
