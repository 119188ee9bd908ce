/*
 * Lets the quotation editor create or pick a customer for the contractor, billing or delivery
 * role, then keeps RibId in line with the billing customer. Creating opens a customer edit window,
 * looks the saved customer up again by id, and passes it to the same selection routine that the
 * picker dialog feeds. Selection hands address assignment to SelectAddressForCustomerAsync, then
 * compares the billing customer before and after to decide whether RibId changes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Customer;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public partial class QuotationEditViewModel: FormViewModelBase<BQuotationToEdit>
    {
        private async Task CreateCustomerAsync(SelectCustomersType customerType)
        {
            var vm = new CustomerEditViewModel(customerId: null);
            // The dialog result is used only if it is a BCustomerToEdit carrying an Id; a
            // cancelled or unsaved dialog selects nothing.
            var result = await ShowAsWindowDialogAsync<CustomerEditView, BCustomerToEdit>(vm);
            if (result != null)
            {
                if (result is BCustomerToEdit customer && customer.Id.HasValue)
                {
                    // Fetches the CustomerToList form that SelectCustomersAsync needs; zero or
                    // several matches leave the quotation unchanged.
                    var response=await _serviceManager.CustomerSearchAsync(customerIds:new[]{ customer.Id.Value });
                    if (response?.Items != null && response.Items.Count()==1)
                    {
                        CustomerToList customerToList = response.Items.First();
                        await SelectCustomersAsync(customerType, customerToList);
                    }
                }
            }

        }
        /// <summary>
        /// Each command fixes one role and shares CreateCustomerAsync.
        /// </summary>
        [RelayCommand]
        private async Task CreateCustomerContractorAsync() => await CreateCustomerAsync(SelectCustomersType.Contractor);
        [RelayCommand]
        private async Task CreateCustomerBillingAsync() => await CreateCustomerAsync(SelectCustomersType.Billing);
        [RelayCommand]
        private async Task CreateCustomerDeliveryAsync() => await CreateCustomerAsync(SelectCustomersType.Delivery);



        private async Task SelectCustomersAsync(SelectCustomersType selectCustomersType, CustomerToList? selectedCustomer = null)
        {
            if (ItemToEdit != null)
            {
                // Without a preselected customer, the picker must return exactly one
                // CustomerToList; otherwise null is passed on.
                if (selectedCustomer == null)
                {
                    var dialogResult = await ShowAsDialogAsync<CustomerSelectView>(new CustomerSelectViewModel());
                    if (dialogResult != null)
                    {
                        var list = dialogResult as List<object>;
                        if (list != null && list.Count == 1 && list[0] is CustomerToList)
                        {
                            selectedCustomer = list[0] as CustomerToList;
                        }
                    }
                }

                // This reference comparison means RibId changes only when the billing customer
                // really changed.
                var previousSelectedCustomerBilling = ItemToEdit.Customer_Billing;
                await SelectAddressForCustomerAsync(selectCustomersType, selectedCustomer);
                if (previousSelectedCustomerBilling != ItemToEdit.Customer_Billing)
                {
                    if (ItemToEdit.Customer_Billing != null &&ItemToEdit.Customer_Billing.Rib!=null)
                    {
                         if (ItemToEdit.RibId!=ItemToEdit.Customer_Billing.Rib.Id)
                        {
                            ItemToEdit.RibId = ItemToEdit.Customer_Billing.Rib.Id;
                        }
                    }
                    else
                    {
                        // With no billing customer or no Rib, this falls back to the first Ribs
                        // entry marked IsDefault, or null if there is none.
                        int? rid = Ribs?.FirstOrDefault(o => o.IsDefault)?.Id;
                        if (ItemToEdit.RibId != rid)
                        {
                            ItemToEdit.RibId = rid;
                        }
                    }
                }
            }
        }

    }
}
