/*
 * Lets the user choose, clear or recheck the contractor, billing and delivery customers of the
 * quotation held in ItemToEdit. SelectAddressForCustomerAsync takes a customer chosen for one role
 * and fetches that customer's addresses. It picks an address on its own when there is only one, or
 * when exactly one carries the flag for that role; otherwise it opens an address dialog. It writes
 * the customer and address into that role and also fills any other role whose customer and address
 * are both empty from the same customer. The _isSelectingAddress flag keeps calls from overlapping
 * while the service call or dialogs are awaited.
 */
using CommunityToolkit.Mvvm.Input;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Customer;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;


public partial class QuotationEditViewModel
{


	/// <summary>
	/// Resolves an address for selectedCustomer in the role given by selectCustomersType and stores
	/// both on ItemToEdit; the same address list is reused to fill empty roles, so the service is
	/// queried once per call.
	/// </summary>
	private async Task SelectAddressForCustomerAsync(SelectCustomersType selectCustomersType, CustomerToList selectedCustomer)
	{
		// The method awaits a service call and possibly several dialogs, so a second call arriving
		// meanwhile returns at once instead of interleaving writes to ItemToEdit.
		if (_isSelectingAddress)
		{
			return;
		}

		if (ItemToEdit is null || selectedCustomer is null)
		{
			return;
		}

		// Set before the try so that the finally block clears it on every path that follows.
		_isSelectingAddress = true;
		try
		{
			AddressToList selectedAddress = null;

			AddressesSearchResponse adressesResult = await _serviceManager.AddressesSearchAsync(customerId: selectedCustomer.Id);
			// A null or empty result leaves selectedAddress null; the customer is still assigned
			// to the role below, with no address.
			if (adressesResult is not null && adressesResult.Items is not null
				&& adressesResult.Items.Any())
			{
				// A lone address is taken whatever its flags are.
				if (adressesResult.Items.Count() == 1)
				{
					selectedAddress = adressesResult.Items.First();
				}
				else
				{
					// Contractor matches on IsCustomerDefault, billing on IsCustomerBilling and
					// delivery on IsCustomerDelivery; the flag must be unique. For example, with
					// three addresses of which two are marked IsCustomerBilling, a billing
					// selection falls through to the dialog.
					if (selectCustomersType == SelectCustomersType.Contractor)
					{
						if (adressesResult.Items.Count(o => o.IsCustomerDefault) == 1)
						{
							selectedAddress = adressesResult.Items.FirstOrDefault(o => o.IsCustomerDefault);
						}
					}
					if (selectCustomersType == SelectCustomersType.Billing)
					{
						if (adressesResult.Items.Count(o => o.IsCustomerBilling) == 1)
						{
							selectedAddress = adressesResult.Items.FirstOrDefault(o => o.IsCustomerBilling);
						}
					}
					if (selectCustomersType == SelectCustomersType.Delivery)
					{
						if (adressesResult.Items.Count(o => o.IsCustomerDelivery) == 1)
						{
							selectedAddress = adressesResult.Items.FirstOrDefault(o => o.IsCustomerDelivery);
						}
					}
					if (selectedAddress is null)
					{
						var retAddresses = await ShowAsDialogAsync<Vellevex.ERP.UI.Desktop.Shared.View.AddressSelectView>(new AddressSelectViewModel(selectedCustomer.Id, adressesResult.Items));
						if (retAddresses is not null)
						{
							// The dialog result is accepted only as a List<object> holding exactly
							// one AddressToList; a cancel, a null result or a multiple selection
							// leaves the address null.
							var addresses = retAddresses as List<Object>;
							if (addresses is not null && addresses.Count == 1 && (addresses[0] is AddressToList))
							{
								selectedAddress = addresses[0] as AddressToList;
							}
						}
					}
				}
			}

			switch (selectCustomersType)
			{
				case SelectCustomersType.Contractor:

					// -1 stands in for "nothing set". When selectedAddress is null,
					// selectedAddress?.Id is null, and null != -1 is true, so choosing a customer
					// with no resolved address always counts as a change, even if the role was
					// already empty.
					bool contractorChanged = (selectedCustomer.Id != (ItemToEdit.Customer_Contractor?.Id ?? -1))
					|| (selectedAddress?.Id != (ItemToEdit.Address_Contractor?.Id ?? -1));

					// Customer and address are written even when unchanged; only the clearing of
					// Entete_Contractor and the SetCustomerInfos call depend on contractorChanged.
					ItemToEdit.Customer_Contractor = selectedCustomer;
					ItemToEdit.Address_Contractor = selectedAddress;

					if (contractorChanged)
					{
						ItemToEdit.Entete_Contractor = null;

	                    ItemToEdit.SetCustomerInfos(forContractor:true);
					}

					// Billing is filled only when both its customer and address are null; a role
					// with just one of them set is left untouched.
					if (ItemToEdit.Customer_Billing is null
							&& ItemToEdit.Address_Billing is null)
					{
						ItemToEdit.Customer_Billing = selectedCustomer;
						AddressToList billingAddress = null;
						// Same order of rules as the main selection, but with the billing flag.
						// The user can therefore see up to three address dialogs in a single call:
						// one for the chosen role and one for each empty role.
						if (adressesResult is not null && adressesResult.Items is not null)
						{
							if (adressesResult.Items.Count() == 1)
							{
								billingAddress = adressesResult.Items.First();
							}
							else if (adressesResult.Items.Count(o => o.IsCustomerBilling) == 1)
							{
								billingAddress = adressesResult.Items.FirstOrDefault(o => o.IsCustomerBilling);
							}
							else
							{
								var retAddresses = await ShowAsDialogAsync<Vellevex.ERP.UI.Desktop.Shared.View.AddressSelectView>(new AddressSelectViewModel(selectedCustomer.Id, adressesResult.Items));
								if (retAddresses is not null)
								{
									var addresses = retAddresses as List<Object>;
									if (addresses is not null && addresses.Count == 1 && (addresses[0] is AddressToList))
									{
										billingAddress = addresses[0] as AddressToList;
									}
								}
							}
						}

						// May be null after a cancelled dialog, while Customer_Billing is still
						// set to selectedCustomer.
						ItemToEdit.Address_Billing = billingAddress;
	                    ItemToEdit.SetCustomerInfos(forBilling: true);
					}
					if (ItemToEdit.Customer_Delivery is null
							&& ItemToEdit.Address_Delivery is null)
					{
						ItemToEdit.Customer_Delivery = selectedCustomer;
						AddressToList deliveryAddress = null;
						if (adressesResult is not null && adressesResult.Items is not null)
						{
							if (adressesResult.Items.Count() == 1)
							{
								deliveryAddress = adressesResult.Items.First();
							}
							else if (adressesResult.Items.Count(o => o.IsCustomerDelivery) == 1)
							{
								deliveryAddress = adressesResult.Items.FirstOrDefault(o => o.IsCustomerDelivery);
							}
							else
							{
								var retAddresses = await ShowAsDialogAsync<Vellevex.ERP.UI.Desktop.Shared.View.AddressSelectView>(new AddressSelectViewModel(selectedCustomer.Id, adressesResult.Items));
								if (retAddresses is not null)
								{
									var addresses = retAddresses as List<Object>;
									if (addresses is not null && addresses.Count == 1 && (addresses[0] is AddressToList))
									{
										deliveryAddress = addresses[0] as AddressToList;
									}
								}
							}
						}

						ItemToEdit.Address_Delivery = deliveryAddress;
	                    ItemToEdit.SetCustomerInfos(forDelivery: true);
					}
					break;
				case SelectCustomersType.Billing:
					// Same change test as the contractor case, applied to the billing customer and
					// address.
					bool billingChanged = (selectedCustomer.Id != (ItemToEdit.Customer_Billing?.Id ?? -1))
					|| (selectedAddress?.Id != (ItemToEdit.Address_Billing?.Id ?? -1));

					ItemToEdit.Customer_Billing = selectedCustomer;
					ItemToEdit.Address_Billing = selectedAddress;

					if (billingChanged)
					{
						ItemToEdit.Entete_Billing = null;

	                    ItemToEdit.SetCustomerInfos(forBilling: true);
	                }

					// Filling an empty contractor role uses IsCustomerDefault, matching the rule
					// used when the contractor itself is chosen.
					if (ItemToEdit.Customer_Contractor is null
							&& ItemToEdit.Address_Contractor is null)
					{
						ItemToEdit.Customer_Contractor = selectedCustomer;
						AddressToList contractorAddress = null;
						if (adressesResult is not null && adressesResult.Items is not null)
						{
							if (adressesResult.Items.Count() == 1)
							{
								contractorAddress = adressesResult.Items.First();
							}
							else if (adressesResult.Items.Count(o => o.IsCustomerDefault) == 1)
							{
								contractorAddress = adressesResult.Items.FirstOrDefault(o => o.IsCustomerDefault);
							}
							else
							{
								var retAddresses = await ShowAsDialogAsync<Vellevex.ERP.UI.Desktop.Shared.View.AddressSelectView>(new AddressSelectViewModel(selectedCustomer.Id, adressesResult.Items));
								if (retAddresses is not null)
								{
									var addresses = retAddresses as List<Object>;
									if (addresses is not null && addresses.Count == 1 && (addresses[0] is AddressToList))
									{
										contractorAddress = addresses[0] as AddressToList;
									}
								}
							}
						}

						ItemToEdit.Address_Contractor = contractorAddress;
	                    ItemToEdit.SetCustomerInfos(forContractor: true);
	                }
					// Delivery is filled from the billing customer under the same both-empty rule.
					if (ItemToEdit.Customer_Delivery is null
							&& ItemToEdit.Address_Delivery is null)
					{
						ItemToEdit.Customer_Delivery = selectedCustomer;
						AddressToList deliveryAddress = null;
						if (adressesResult is not null && adressesResult.Items is not null)
						{
							if (adressesResult.Items.Count() == 1)
							{
								deliveryAddress = adressesResult.Items.First();
							}
							else if (adressesResult.Items.Count(o => o.IsCustomerDelivery) == 1)
							{
								deliveryAddress = adressesResult.Items.FirstOrDefault(o => o.IsCustomerDelivery);
							}
							else
							{
								var retAddresses = await ShowAsDialogAsync<Vellevex.ERP.UI.Desktop.Shared.View.AddressSelectView>(new AddressSelectViewModel(selectedCustomer.Id, adressesResult.Items));
								if (retAddresses is not null)
								{
									var addresses = retAddresses as List<Object>;
									if (addresses is not null && addresses.Count == 1 && (addresses[0] is AddressToList))
									{
										deliveryAddress = addresses[0] as AddressToList;
									}
								}
							}
						}

						ItemToEdit.Address_Delivery = deliveryAddress;
	                    ItemToEdit.SetCustomerInfos(forDelivery: true);
					}
					break;
				case SelectCustomersType.Delivery:
					// Same change test as the contractor case, applied to the delivery customer
					// and address.
					bool deliveryChanged = (selectedCustomer.Id != (ItemToEdit.Customer_Delivery?.Id ?? -1))
					|| (selectedAddress?.Id != (ItemToEdit.Address_Delivery?.Id ?? -1));

					ItemToEdit.Customer_Delivery = selectedCustomer;
					ItemToEdit.Address_Delivery = selectedAddress;

					if (deliveryChanged)
					{
						ItemToEdit.Entete_Delivery = null;
	                    ItemToEdit.SetCustomerInfos(forDelivery: true);
	                }

					// When delivery is the chosen role, the empty contractor and billing roles are
					// filled in that order.
					if (ItemToEdit.Customer_Contractor is null
							&& ItemToEdit.Address_Contractor is null)
					{
						ItemToEdit.Customer_Contractor = selectedCustomer;
						AddressToList contractorAddress = null;
						if (adressesResult is not null && adressesResult.Items is not null)
						{
							if (adressesResult.Items.Count() == 1)
							{
								contractorAddress = adressesResult.Items.First();
							}
							else if (adressesResult.Items.Count(o => o.IsCustomerDefault) == 1)
							{
								contractorAddress = adressesResult.Items.FirstOrDefault(o => o.IsCustomerDefault);
							}
							else
							{
								var retAddresses = await ShowAsDialogAsync<Vellevex.ERP.UI.Desktop.Shared.View.AddressSelectView>(new AddressSelectViewModel(selectedCustomer.Id, adressesResult.Items));
								if (retAddresses is not null)
								{
									var addresses = retAddresses as List<Object>;
									if (addresses is not null && addresses.Count == 1 && (addresses[0] is AddressToList))
									{
										contractorAddress = addresses[0] as AddressToList;
									}
								}
							}
						}

						ItemToEdit.Address_Contractor = contractorAddress;
	                    ItemToEdit.SetCustomerInfos(forContractor: true);
	                }
					if (ItemToEdit.Customer_Billing is null
							&& ItemToEdit.Address_Billing is null)
					{
						ItemToEdit.Customer_Billing = selectedCustomer;
						AddressToList billingAddress = null;
						if (adressesResult is not null && adressesResult.Items is not null)
						{
							if (adressesResult.Items.Count() == 1)
							{
								billingAddress = adressesResult.Items.First();
							}
							else if (adressesResult.Items.Count(o => o.IsCustomerBilling) == 1)
							{
								billingAddress = adressesResult.Items.FirstOrDefault(o => o.IsCustomerBilling);
							}
							else
							{
								var retAddresses = await ShowAsDialogAsync<Vellevex.ERP.UI.Desktop.Shared.View.AddressSelectView>(new AddressSelectViewModel(selectedCustomer.Id, adressesResult.Items));
								if (retAddresses is not null)
								{
									var addresses = retAddresses as List<Object>;
									if (addresses is not null && addresses.Count == 1 && (addresses[0] is AddressToList))
									{
										billingAddress = addresses[0] as AddressToList;
									}
								}
							}
						}

						ItemToEdit.Address_Billing = billingAddress;
	                    ItemToEdit.SetCustomerInfos(forBilling: true);
	                }
					break;
				// Any other role writes nothing to ItemToEdit, but RefreshCustomersCommands still
				// runs.
				default:
					break;
			}
			// Reached only when no step above threw an exception.
			RefreshCustomersCommands();
		}
		finally
		{
			// Runs even when the service call or a dialog throws, so later selections are not
			// blocked for good.
			_isSelectingAddress = false;
		}
	}

	/// <summary>
	/// Each selection command is enabled only while a quotation is being edited.
	/// </summary>
	private bool CanSelectCustomerContractor()
	{
		return ItemToEdit is not null;
	}
	/// <summary>
	/// The CommunityToolkit source generator builds a command from this method, named after it
	/// without the Async suffix, guarded by the CanExecute method.
	/// </summary>
	[RelayCommand(CanExecute = nameof(CanSelectCustomerContractor))]
	private async Task SelectCustomerContractorAsync()
	{
		await SelectCustomersAsync(SelectCustomersType.Contractor);
	}
	private bool CanSelectCustomerBilling()
	{
		return ItemToEdit is not null;
	}
	[RelayCommand(CanExecute = nameof(CanSelectCustomerBilling))]
	private async Task SelectCustomerBillingAsync()
	{
		await SelectCustomersAsync(SelectCustomersType.Billing);
	}
	private bool CanSelectCustomerDelivery()
	{
		return ItemToEdit is not null;
	}
	[RelayCommand(CanExecute = nameof(CanSelectCustomerDelivery))]
	private async Task SelectCustomerDeliveryAsync()
	{
		await SelectCustomersAsync(SelectCustomersType.Delivery);
	}

	/// <summary>
	/// Clears the contractor and billing roles with their customer, address and Entete values; the
	/// delivery role is not touched.
	/// </summary>
	[RelayCommand()]
	private void EraseCustomers()
	{
		if (ItemToEdit is not null)
		{
			ItemToEdit.Customer_Contractor = null;
			ItemToEdit.Address_Contractor = null;
			ItemToEdit.Entete_Contractor = null;

			ItemToEdit.Customer_Billing = null;
			ItemToEdit.Address_Billing = null;
			ItemToEdit.Entete_Billing = null;

			// When the quotation was opened as a duplicate, this records that the user has made a
			// choice about its customers; the flag is set only once.
			if (OpenForDuplicate && !ActionForCustomersAfterDuplicate)
			{
				ActionForCustomersAfterDuplicate = true;
			}
		}
	}
	/// <summary>
	/// Changes no customer data; it only records the same duplicate-time choice that EraseCustomers
	/// records.
	/// </summary>
	[RelayCommand()]
	private void KeepCustomers()
	{
		if (ItemToEdit is not null && OpenForDuplicate && !ActionForCustomersAfterDuplicate)
		{
			ActionForCustomersAfterDuplicate = true;
		}
	}


	/// <summary>
	/// Hand-written, lazily created command: the backing field is filled on first access and the
	/// same instance is returned from then on.
	/// </summary>
	public AsyncRelayCommand RefreshCustomerContractorCommand => refreshCustomerContractorCommand ?? (refreshCustomerContractorCommand = new AsyncRelayCommand(RefreshCustomerContractorAsync, CanRefreshCustomerContractor));
	/// <summary>
	/// Refreshing needs a contractor customer to be present; an address alone does not enable it.
	/// </summary>
	private bool CanRefreshCustomerContractor()
	{
		return ItemToEdit is not null
				&& ItemToEdit.Customer_Contractor is not null;
	}
	private async Task RefreshCustomerContractorAsync()
	{
		// The three flags select contractor, billing and delivery in that order; only the
		// contractor is requested here.
		await CheckCustomersIfNeededAsync(true, false, false);
	}
	public AsyncRelayCommand RefreshCustomerBillingCommand => refreshCustomerBillingCommand ?? (refreshCustomerBillingCommand = new AsyncRelayCommand(RefreshCustomerBillingAsync, CanRefreshCustomerBilling));
	private bool CanRefreshCustomerBilling()
	{
		return ItemToEdit is not null
				&& ItemToEdit.Customer_Billing is not null;
	}
	private async Task RefreshCustomerBillingAsync()
	{
		// Requests only the billing customer.
		await CheckCustomersIfNeededAsync(false, true, false);
	}
	public AsyncRelayCommand RefreshCustomerDeliveryCommand => refreshCustomerDeliveryCommand ?? (refreshCustomerDeliveryCommand = new AsyncRelayCommand(RefreshCustomerDeliveryAsync, CanRefreshCustomerDelivery));
	private bool CanRefreshCustomerDelivery()
	{
		return ItemToEdit is not null
				&& ItemToEdit.Customer_Delivery is not null;
	}
	private async Task RefreshCustomerDeliveryAsync()
	{
		// Requests only the delivery customer.
		await CheckCustomersIfNeededAsync(false, false, true);
	}
}
