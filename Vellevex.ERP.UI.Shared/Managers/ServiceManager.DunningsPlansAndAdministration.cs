/*
 * Wraps the remote data service for invoice dunning, quotation staff planning, the event, article
 * and staff plan views, print settings, login and logout, update checks, users, user groups,
 * payment modes and VAT rates. Most methods follow one of three shapes: a search builds a request
 * from filters and optional pagination, a get-for-edit maps the response's ItemToEdit into a
 * UI-side B model, and a save maps a B model back to the service DTO and wraps it in a save
 * request. The mapper is the only bridge between the two model families, so every B type used here
 * needs mappings in both directions. QuotationStaffPlanSaveAsync is the one method with its own
 * logic: it flattens edited plans into one row per selected staff member before sending.
 */
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Service;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Service.Document;
using Vellevex.ERP.Model.Service.Evenement;
using Vellevex.ERP.Model.Service.PrintSetting;
using Vellevex.ERP.Model.Service.Security;
using Vellevex.ERP.Model.Service.Settings;
using Vellevex.ERP.UI.Shared.Extensions;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Shared.Managers;

public partial class ServiceManager
{
	/// <summary>
	/// The result list starts empty and is only filled when the response and its Items are both
	/// non-null, so callers get an empty list rather than null when the service returns nothing.
	/// </summary>
	public async Task<List<BInvoiceDunningSettingsToEdit>> InvoiceDunningSettingsSearchAsync()
	{
		var result = new List<BInvoiceDunningSettingsToEdit>();
		var request = new InvoiceDunningSettingsSearchRequest();

		var searchResponse = await _dataService.InvoiceDunningSettingsSearchAsync(request);

		if (searchResponse != null && searchResponse.Items != null)
		{
			result.AddRange(_mapper.Map<List<BInvoiceDunningSettingsToEdit>>(searchResponse.Items));
		}

		return result;
	}
	/// <summary>
	/// The edited settings are mapped back to the service DTO; the service's save response is
	/// returned unchanged.
	/// </summary>
	public async Task<InvoiceDunningSettingsSaveResponse> InvoiceDunningSettingsSaveAsync(BInvoiceDunningSettingsToEdit itemToEdit)
	{
		var itemToSave = _mapper.Map<InvoiceDunningSettingsToEdit>(itemToEdit);
		return await _dataService.InvoiceDunningSettingsSaveAsync(new InvoiceDunningSettingsSaveRequest { ItemToSave = itemToSave });
	}
	/// <summary>
	/// Returns the raw service response for one invoice, without mapping to UI models.
	/// </summary>
	public async Task<InvoiceDunningsSearchResponse> InvoiceDunningsSearchAsync(int invoiceId)
	{
		var searchRequest = new InvoiceDunningsSearchRequest
		{
			InvoiceId = invoiceId,
		};
		return await _dataService.InvoiceDunningsSearchAsync(searchRequest);
	}
	/// <summary>
	/// Both ids go to the service, which builds the dunning to edit; a null response yields null
	/// instead of an exception.
	/// </summary>
	public async Task<BInvoiceDunningToEdit?> InvoiceDunningGetForEditAsync(int invoiceId, int invoiceDunningSettingsId)
	{
		var response = await _dataService.InvoiceDunningGetForEditAsync(new InvoiceDunningGetForEditRequest
		{
			InvoiceId = invoiceId,
			InvoiceDunningSettingsId = invoiceDunningSettingsId,
		});

		if (response != null)
		{
			return _mapper.Map<BInvoiceDunningToEdit>(response.ItemToEdit);
		}

		return null;
	}
	public async Task<InvoiceDunningSaveResponse> InvoiceDunningSaveAsync(BInvoiceDunningToEdit itemToEdit)
	{
		var itemToSave = _mapper.Map<InvoiceDunningToEdit>(itemToEdit);
		return await _dataService.InvoiceDunningSaveAsync(new InvoiceDunningSaveRequest { ItemToSave = itemToSave });
	}
	/// <summary>
	/// PrintType defaults to Pdf; the unsaved edit model is sent as ItemToPrint, so a preview can
	/// reflect changes before InvoiceDunningSaveAsync is called.
	/// </summary>
	public async Task<InvoiceDunningPrintPreviewResponse> InvoiceDunningPrintPreviewAsync(BInvoiceDunningToEdit itemToEdit, DocumentPrintType printType = DocumentPrintType.Pdf)
	{
		var printItem = _mapper.Map<InvoiceDunningToEdit>(itemToEdit);
		return await _dataService.InvoiceDunningPrintPreviewAsync(new InvoiceDunningPrintPreviewRequest { ItemToPrint = printItem, PrintType = printType });
	}
	/// <summary>
	/// Uses the same mapping as save and preview but sends the item through the generate endpoint,
	/// in the request's ItemToSave property.
	/// </summary>
	public async Task<InvoiceDunningGenerateResponse> InvoiceDunningGenerateAsync(BInvoiceDunningToEdit itemToEdit)
	{
		var itemToGenerate = _mapper.Map<InvoiceDunningToEdit>(itemToEdit);
		return await _dataService.InvoiceDunningGenerateAsync(new InvoiceDunningGenerateRequest { ItemToSave = itemToGenerate });
	}

	/// <summary>
	/// Flattens each plan in itemToEdit.Items into rows that repeat the plan's Id, quotation, date
	/// and the three phase flags. Example: staffs A (Id 5, primary and secondary), B (Id 7,
	/// primary) and C (Id 9, not primary) give two rows, StaffId 5 with IsManager true and StaffId
	/// 7 with IsManager false.
	/// </summary>
	public async Task<QuotationStaffPlanSaveResponse> QuotationStaffPlanSaveAsync(BQuotationStaffPlansToEdit itemToEdit)
	{
		var itemsToSave = new List<QuotationStaffPlanToEdit>();

		foreach (var item in itemToEdit.Items)
		{
			// Only staff entries with an Id and IsSelectedPrimary count; IsSelectedSecondary is
			// read later as the manager flag and has no effect unless the entry is also primary.
			var staffsPrimariesSelected = item.Staffs.Where(o => o.Id.HasValue && o.IsSelectedPrimary).ToList();
			// With no primary staff selected, a single row with StaffId -1 and IsManager false is
			// still sent, so the plan is saved without a staff member.
			if (staffsPrimariesSelected.Count == 0)
			{
				itemsToSave.Add(new QuotationStaffPlanToEdit
				{
					Id = item.Id,
					QuotationId = item.Quotation.Id,
					PlanDate = item.PlanDate,
					IsPreparation = item.IsPreparation,
					IsDemontage = item.IsDemontage,
					IsMontage = item.IsMontage,
					StaffId = -1,
					IsManager = false,
				});
			}
			else
			{
				foreach (var staffAffectationPrimary in staffsPrimariesSelected)
				{
					if (staffAffectationPrimary != null)
					{
						if (staffAffectationPrimary.Id.HasValue)
						{
							// Selected staff with an Id of zero or less are skipped; if every
							// selected entry is skipped, the plan adds no row at all.
							if (staffAffectationPrimary.Id.Value > 0)
							{
								itemsToSave.Add(new QuotationStaffPlanToEdit
								{
									Id = item.Id,
									QuotationId = item.Quotation.Id,
									PlanDate = item.PlanDate,
									IsPreparation = item.IsPreparation,
									IsDemontage = item.IsDemontage,
									IsMontage = item.IsMontage,
									StaffId = staffAffectationPrimary.Id.Value,
									IsManager = staffAffectationPrimary.IsSelectedSecondary,
								});
							}
						}
					}
				}
			}
		}

		// The service is only called when at least one row was built.
		if (itemsToSave.Count > 0)
		{
			return await _dataService.QuotationStaffPlanSaveAsync(new QuotationStaffPlanSaveRequest { ItemsToSave = itemsToSave });
		}

		// An empty Items list, or plans whose selected staff were all skipped, return a local
		// response with SavedItemId 0 and send no request.
		return new QuotationStaffPlanSaveResponse { SavedItemId = 0 };
	}
	/// <summary>
	/// TextFilter is always null here; a null pagination leaves all four paging fields null.
	/// </summary>
	public async Task<QuotationStaffPlanSearchResponse> QuotationStaffPlanSearchAsync(DateTime? planDate, PaginationRequest? pagination = null)
	{
		var request = new QuotationStaffPlanSearchRequest()
		{
			PlanDate = planDate,
			TextFilter = null,
			PageNumber = pagination?.PageNumber,
			PageSize = pagination?.PageSize,
			SortColumn = pagination?.SortColumn,
			SortDirection = pagination?.SortDirection
		};

		return await _dataService.QuotationStaffPlanSearchAsync(request);
	}

	/// <summary>
	/// The date range and the quotation states are passed straight through; no check is made that
	/// the start date is before the end date.
	/// </summary>
	public async Task<EvenementSearchResponse> EvenementSearchAsync(DateTime dateDebut, DateTime dateFin, List<QuotationState> states)
	{
		var request = new EvenementSearchRequest
		{
			DateDebut = dateDebut,
			DateFin = dateFin,
			States = states,
		};

		return await _dataService.EvenementsSearchAsync(request);
	}

	public async Task<PlanArticleSearchResponse> PlanArticleSearchAsync(DateTime dateDebut, DateTime dateFin, List<QuotationState> states)
	{
		var request = new PlanArticleSearchRequest
		{
			DateDebut = dateDebut,
			DateFin = dateFin,
			States = states,
		};

		return await _dataService.PlanArticleSearchAsync(request);
	}

	/// <summary>
	/// Same range and state filter as the event and article searches, plus the staff profile ids to
	/// include.
	/// </summary>
	public async Task<PlanStaffSearchResponse> PlanStaffSearchAsync(DateTime dateDebut, DateTime dateFin, List<QuotationState> states, int[] staffProfileIds)
	{
		var request = new PlanStaffSearchRequest
		{
			DateDebut = dateDebut,
			DateFin = dateFin,
			States = states,
			StaffProfileIds = staffProfileIds,
		};

		return await _dataService.PlanStaffSearchAsync(request);
	}

	/// <summary>
	/// A null document type is passed through as a null filter.
	/// </summary>
	public async Task<PrintSettingSearchResponse> PrintSettingSearchAsync(DocumentType? documentType)
	{
		var request = new PrintSettingSearchRequest
		{
			DocumentType = documentType,
		};

		return await _dataService.PrintSettingSearchAsync(request);
	}
	/// <summary>
	/// Returns null when the service response is null.
	/// </summary>
	public async Task<BPrintSettingToEdit> PrintSettingGetForEditAsync(DocumentType documentType)
	{
		var response = await _dataService.PrintSettingGetForEditAsync(new PrintSettingGetForEditRequest
		{
			DocumentType = documentType,
		});

		if (response != null)
		{
			return _mapper.Map<BPrintSettingToEdit>(response.ItemToEdit);
		}

		return null;
	}
	public async Task<PrintSettingSaveResponse> PrintSettingSaveAsync(BPrintSettingToEdit itemToEdit)
	{
		var itemToSave = _mapper.Map<PrintSettingToEdit>(itemToEdit);
		return await _dataService.PrintSettingSaveAsync(new PrintSettingSaveRequest { ItemToSave = itemToSave });
	}
	/// <summary>
	/// Maps the edited setting and returns only the report bytes from the preview response, or null
	/// when the response is null.
	/// </summary>
	public async Task<byte[]?> PrintSettingPreviewAsync(BPrintSettingToEdit printSetting)
	{
		var entity = _mapper.Map<PrintSettingToEdit>(printSetting);

		var response = await _dataService.PrintSettingPreviewAsync(new PrintSettingPreviewRequest { PrintSetting = entity });

		return response?.ReportData;
	}

	/// <summary>
	/// Logs only the word "Authenticate", so the credentials are not written to the log; any
	/// session state is kept by the data service.
	/// </summary>
	public async Task AuthenticateAsync(string sid, string userName, string password)
	{
		_logger.Info("Authenticate");
		await _dataService.AuthenticateAsync(new AuthenticateRequest
		{
			SecurityIdentifier = sid,
			UserName = userName,
			Password = password
		});
	}

	public async Task LogoutAsync()
	{
		_logger.Info("Logout");
		await _dataService.LogoutAsync();
	}

	/// <summary>
	/// Sends the resolved app name with the running assembly's version so the service can compare
	/// them.
	/// </summary>
	public async Task<CheckForUpdateResponse> CheckForUpdateAsync(string? appName = null)
	{
		// An explicit non-blank appName is used as is. Otherwise, when AssemblyHelper.AppName
		// equals the TSE desktop assembly name, "TSE.ERP" is used; any other app gets the general
		// name.
		if (string.IsNullOrWhiteSpace(appName))
		{
			if (AssemblyHelper.AppName == "Vellevex.ERP.UI.Desktop.TSE")
			{
				appName = "TSE.ERP";
			}
			else
			{
				appName = "Vellevex.ERP";
			}
		}

		return await _dataService.CheckForUpdateAsync(appName, AssemblyHelper.CurrentVersion);
	}

	/// <summary>
	/// Every filter defaults to null or false, so calling with no arguments sends an unfiltered,
	/// unpaged search.
	/// </summary>
	public async Task<UsersSearchResponse> UserSearchAsync(string filter = null, int[] usersIds = null, bool onlyForQuotations = false, PaginationRequest? pagination = null)
	{
		var request = new UsersSearchRequest
		{
			TextFilter = filter,
			UsersIds = usersIds,
			OnlyForQuotations = onlyForQuotations,
			PageNumber = pagination?.PageNumber,
			PageSize = pagination?.PageSize,
			SortColumn = pagination?.SortColumn,
			SortDirection = pagination?.SortDirection
		};

		return await _dataService.UsersSearchAsync(request);
	}
	public async Task<BUserToEdit?> UserGetForEditAsync(int? userId)
	{
		var response = await _dataService.UserGetForEditAsync(new UserGetForEditRequest { Id = userId });

		if (response != null)
		{
			return _mapper.Map<BUserToEdit>(response.ItemToEdit);
		}

		return null;
	}
	public async Task<UserSaveResponse> UserSaveAsync(BUserToEdit itemToEdit)
	{
		var itemToSave = _mapper.Map<UserToEdit>(itemToEdit);
		return await _dataService.UserSaveAsync(new UserSaveRequest { ItemToSave = itemToSave });
	}

	/// <summary>
	/// Pagination is not optional here, but a null value is still handled through the
	/// null-conditional reads.
	/// </summary>
	public async Task<UserGroupsSearchResponse> UserGroupSearchAsync(string textFilter, int[] userGroupsIds, PaginationRequest pagination)
	{
		var request = new UserGroupsSearchRequest
		{
			TextFilter = textFilter,
			UserGroupsIds = userGroupsIds,
			PageNumber = pagination?.PageNumber,
			PageSize = pagination?.PageSize,
			SortColumn = pagination?.SortColumn,
			SortDirection = pagination?.SortDirection
		};

		return await _dataService.UserGroupsSearchAsync(request);
	}
	public async Task<BUserGroupToEdit?> UserGroupGetForEditAsync(int? userGroupId)
	{
		var response = await _dataService.UserGroupGetForEditAsync(new UserGroupGetForEditRequest { Id = userGroupId });

		if (response != null)
		{
			return _mapper.Map<BUserGroupToEdit>(response.ItemToEdit);
		}

		return null;
	}
	public async Task<UserGroupSaveResponse> UserGroupSaveAsync(BUserGroupToEdit itemToEdit)
	{
		var itemToSave = _mapper.Map<UserGroupToEdit>(itemToEdit);
		return await _dataService.UserGroupSaveAsync(new UserGroupSaveRequest { ItemToSave = itemToSave });
	}

	/// <summary>
	/// IsActive null sends no active filter; true or false restricts the search to that state.
	/// </summary>
	public async Task<PaymentModesSearchResponse> PaymentModesSearchAsync(string textFilter = null, bool? isActive = null, int[] paymentModesIds = null, PaginationRequest pagination = null)
	{
		var request = new PaymentModesSearchRequest
		{
			TextFilter = textFilter,
			IsActive = isActive,
			PaymentModesIds = paymentModesIds,
			PageNumber = pagination?.PageNumber,
			PageSize = pagination?.PageSize,
			SortColumn = pagination?.SortColumn,
			SortDirection = pagination?.SortDirection
		};

		return await _dataService.PaymentModesSearchAsync(request);
	}
	public async Task<BPaymentModeToEdit?> PaymentModeGetForEditAsync(int? paymentModeId)
	{
		var response = await _dataService.PaymentModeGetForEditAsync(new PaymentModeGetForEditRequest { Id = paymentModeId });

		if (response != null)
		{
			return _mapper.Map<BPaymentModeToEdit>(response.ItemToEdit);
		}

		return null;
	}
	public async Task<PaymentModeSaveResponse> PaymentModeSaveAsync(BPaymentModeToEdit itemToEdit)
	{
		var itemToSave = _mapper.Map<PaymentModeToEdit>(itemToEdit);
		return await _dataService.PaymentModeSaveAsync(new PaymentModeSaveRequest { ItemToSave = itemToSave });
	}
	/// <summary>
	/// Sends only the id; any refusal is reported through the returned response.
	/// </summary>
	public async Task<PaymentModeDeleteResponse> PaymentModeDeleteAsync(int idToDelete)
	{
		return await _dataService.PaymentModeDeleteAsync(new PaymentModeDeleteRequest { ItemIdToDelete = idToDelete });
	}

	/// <summary>
	/// Convenience overload that forwards to the full search with no VAT rate id filter.
	/// </summary>
	public Task<VATRateSearchResponse> VATRatesSearchAsync(string filter, bool? filterIsActive, PaginationRequest pagination)
		=> VATRatesSearchAsync(filter, filterIsActive, null, pagination);

	/// <summary>
	/// Builds the request the same way as the payment mode search: text, active flag, id list and
	/// the four paging fields.
	/// </summary>
	public async Task<VATRateSearchResponse> VATRatesSearchAsync(string textFilter = null, bool? isActive = null, int[] vatRatesIds = null, PaginationRequest pagination = null)
	{
		var request = new VATRateSearchRequest
		{
			TextFilter = textFilter,
			IsActive = isActive,
			VATRatesIds = vatRatesIds,
			PageNumber = pagination?.PageNumber,
			PageSize = pagination?.PageSize,
			SortColumn = pagination?.SortColumn,
			SortDirection = pagination?.SortDirection
		};

		return await _dataService.VATRatesSearchAsync(request);
	}
	public async Task<BVATRateToEdit?> VATRateGetForEditAsync(int? vatRateId)
	{
		var response = await _dataService.VATRateGetForEditAsync(new VATRateGetForEditRequest { Id = vatRateId });

		if (response != null)
		{
			return _mapper.Map<BVATRateToEdit>(response.ItemToEdit);
		}

		return null;
	}
	public async Task<VATRateSaveResponse> VATRateSaveAsync(BVATRateToEdit itemToEdit)
	{
		var itemToSave = _mapper.Map<VATRateToEdit>(itemToEdit);
		return await _dataService.VATRateSaveAsync(new VATRateSaveRequest { ItemToSave = itemToSave });
	}
	/// <summary>
	/// Sends only the VAT rate id and returns the service response unchanged.
	/// </summary>
	public async Task<VATRateDeleteResponse> VATRateDeleteAsync(int idToDelete)
	{
		return await _dataService.VATRateDeleteAsync(new VATRateDeleteRequest { ItemIdToDelete = idToDelete });
	}
}
