/*
 * Loads the quotation being edited and prepares everything around it. RefreshCoreAsync first
 * fetches four lookup lists in parallel. It then either reloads an existing quotation, for editing
 * or for duplication, or fills defaults on a new one. Next it loads the attachable files and marks
 * which ones are selected, then runs the margin and conflict commands, calls ResetChanges and
 * returns the item. RefreshConflictsAsync asks the service for conflicts and flags the matching
 * lines. CheckCustomersIfNeededAsync re-fetches the chosen customers by id before calling
 * SetCustomerInfos.
 */
using CommunityToolkit.Mvvm.Input;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;
using System;
using System.Linq;
using System.Threading.Tasks;
using Fenvanex.Framework.Net.Tools;
using Vellevex.ERP.Model.DTO;
using System.Collections.Generic;
using Vellevex.ERP.Model.Service.Customer;
using Vellevex.ERP.UI.Shared.Services;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public partial class QuotationEditViewModel : FormViewModelBase<BQuotationToEdit>
    {
        #region Private Methods

        /// <summary>
        /// The toolkit generates RefreshConflictsCommand from this method, enabled by
        /// CanRefreshConflicts, and RefreshCoreAsync awaits that command near the end of a load.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanRefreshConflicts))]
        async Task RefreshConflictsAsync()
        {
            if (ItemToEdit != null)
            {
                var conflicts = await _serviceManager.Quotation_CheckConflictsAsync(ItemToEdit);
                // Every line is cleared first, so a line whose conflict has gone since the last
                // check loses its flag; the `?? []` turns a null line list into a no-op.
                foreach (var quotationLine in ItemToEdit.QuotationLines ?? [])
                {
                    quotationLine.HasNomenclatureOrKitConflict = false;
                    quotationLine.ConflictType = null;
                }

                // A null response or an empty conflict list leaves every line cleared.
                if (conflicts is not null && conflicts.Conflicts is not null && conflicts.Conflicts.Any())
                {
                    foreach (var conflict in conflicts.Conflicts)
                    {
                        // A conflict carrying a line id targets only that line, and an id that
                        // matches no current line is ignored.
                        if (conflict.QuotationLineId.HasValue)
                        {
                            BQuotationLineToEdit? quotationLine = ItemToEdit?.QuotationLines?.FirstOrDefault(o => o.Id == conflict.QuotationLineId);
                            if (quotationLine != null)
                            {
                                quotationLine.HasNomenclatureOrKitConflict = true;
                                quotationLine.ConflictType = conflict.ConflictType;
                            }
                        }
                        else
                        {
                            // Without a line id, a line matches on NomenclatureId,
                            // AlternateNomenclatureId and KitId together. Where these are
                            // nullable, two nulls count as equal, so a conflict with KitId 5 and
                            // no nomenclature ids flags every line with KitId 5 and both
                            // nomenclature ids null. If several conflicts hit one line, the last
                            // one's ConflictType stays.
                            var quotationLines = ItemToEdit?.QuotationLines?.Where(o => o.NomenclatureId == conflict.NomenclatureId && o.AlternateNomenclatureId == conflict.AlternateNomenclatureId && o.KitId == conflict.KitId);
                            if (quotationLines != null && quotationLines.Any())
                            {
                                foreach (var quotationLine in quotationLines)
                                {
                                    quotationLine.HasNomenclatureOrKitConflict = true;
                                    quotationLine.ConflictType = conflict.ConflictType;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each flag decides whether that customer is re-fetched and is also passed to
        /// SetCustomerInfos; a null customer skips the fetch, but its flag still reaches
        /// SetCustomerInfos.
        /// </summary>
        async Task CheckCustomersIfNeededAsync(bool forceContractor, bool forceBilling, bool forceDelivery)
        {
            if (ItemToEdit != null)
            {
                if (forceContractor)
                {
                    if (ItemToEdit.Customer_Contractor != null)
                    {
                        var customersResponse = await _serviceManager.CustomerSearchAsync(customerIds: [ItemToEdit.Customer_Contractor.Id]);
                        // An empty or null search result keeps the current customer object instead
                        // of setting it to null.
                        ItemToEdit.Customer_Contractor = customersResponse?.Items?.FirstOrDefault() ?? ItemToEdit.Customer_Contractor;
                    }
                }

                if (forceBilling)
                {
                    if (ItemToEdit.Customer_Billing != null)
                    {
                        var customersResponse = await _serviceManager.CustomerSearchAsync(customerIds: [ItemToEdit.Customer_Billing.Id]);
                        ItemToEdit.Customer_Billing = customersResponse?.Items?.FirstOrDefault() ?? ItemToEdit.Customer_Billing;
                    }
                }

                if (forceDelivery)
                {
                    if (ItemToEdit.Customer_Delivery != null)
                    {
                        var customersResponse = await _serviceManager.CustomerSearchAsync(customerIds: [ItemToEdit.Customer_Delivery.Id]);
                        ItemToEdit.Customer_Delivery = customersResponse?.Items?.FirstOrDefault() ?? ItemToEdit.Customer_Delivery;
                    }
                }

                // This runs whenever ItemToEdit exists, even if nothing was fetched.
                ItemToEdit.SetCustomerInfos(forceContractor, forceBilling, forceDelivery);
            }
        }

        #endregion

        #region Protected Methods

        protected override async Task<object?> RefreshCoreAsync()
        {
            // The four refreshes run together and are all awaited before the quotation is touched,
            // so the Ribs lookup for a new quotation below runs after they finish.
            var taskVATRates = RefreshVATRatesAsync();
            var taskUsers = RefreshUsersAsync();
            var taskTypesManifestation = RefreshTypesManifestationAsync();
            var taskRibs = RefreshRibsAsync();

            await Task.WhenAll(new List<Task>() { taskVATRates, taskUsers, taskTypesManifestation, taskRibs });

            // A missing item is replaced by a new, empty quotation before the Id test.
            ItemToEdit ??= new BQuotationToEdit();

            // An Id means a stored quotation: it is reloaded as a duplicate, passing the current
            // user's id, or for editing.
            if (ItemToEdit.Id.HasValue)
            {
                BQuotationToEdit? bQuotation = null;

                if (this.OpenForDuplicate)
                {
                    bQuotation = await _serviceManager.QuotationGetForDuplicateAsync(ItemToEdit.Id.Value, AccountStore?.CurrentUser?.Id);
                }
                else
                {
                    bQuotation = await _serviceManager.QuotationGetForEditAsync(ItemToEdit.Id.Value);
                }

                // If the service returns null, the current item with its Id is kept as it is.
                if (bQuotation != null)
                {
                    ItemToEdit = bQuotation;
                }

                RefreshLevelsTexts();
            }
            else
            {
                // New quotations get the current user as both user and seller, and the RIB flagged
                // IsDefault, or null if no RIB has that flag.
                ItemToEdit.UserId = AccountStore?.CurrentUser?.Id;
                ItemToEdit.SellerUserId = AccountStore?.CurrentUser?.Id;
                ItemToEdit.RibId = Ribs?.FirstOrDefault(o => o.IsDefault)?.Id;

                if (ItemToEdit.SendingDate.HasValue == false)
                {
                    ItemToEdit.SendingDate = DateTime.Now;
                }
                if (ItemToEdit.ValidityDate.HasValue == false)
                {
                    // SendingDate is certainly set by now. Validity defaults to two months later,
                    // and AddMonths clamps to the month's end, so a sending date of 31 December
                    // gives 28 or 29 February.
                    ItemToEdit.ValidityDate = ItemToEdit.SendingDate.Value.AddMonths(2);
                }

                BPrintSettingToEdit? printSettingToEdit = await _serviceManager.PrintSettingGetForEditAsync(DocumentType.Quotation);
                // The public note is overwritten with the print setting's default notes, or set to
                // null when no setting comes back.
                ItemToEdit.PublicNote = printSettingToEdit?.DefaultDocumentNotes;
            }

            // The file lists load one after the other, after the item is settled, because the
            // selection pass below reads them.
            await RefreshElementsAppFilesAsync();
            await RefreshQuotationGeneralAppFilesAsync();

            if (ItemToEdit != null)
            {
                if (ItemToEdit.Id.HasValue)
                {
                    // For a stored quotation, each saved attachment selects the element and
                    // general files with the same QuotationId and AppFileId, and copies its
                    // IsMerged onto them.
                    if (ItemToEdit.QuotationAppFiles != null && ItemToEdit.QuotationAppFiles.Any())
                    {
                        foreach (var quotationAppFile in ItemToEdit.QuotationAppFiles)
                        {
                            if (QuotationElementAppFiles != null)
                            {
                                foreach (var quotationElementAppFile in QuotationElementAppFiles.Where(o => o.QuotationId == quotationAppFile.QuotationId && o.AppFileId == quotationAppFile.AppFileId))
                                {
                                    quotationElementAppFile.IsSelected = true;
                                    quotationElementAppFile.IsMerged = quotationAppFile.IsMerged;
                                }
                            }

                            if (QuotationGeneralAppFiles != null)
                            {
                                foreach (var quotationGeneralAppFile in QuotationGeneralAppFiles.Where(o => o.QuotationId == quotationAppFile.QuotationId && o.AppFileId == quotationAppFile.AppFileId))
                                {
                                    quotationGeneralAppFile.IsSelected = true;
                                    quotationGeneralAppFile.IsMerged = quotationAppFile.IsMerged;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // For a new quotation, only general files flagged IsQuotationDefault are
                    // preselected; the others keep their state.
                    if (QuotationGeneralAppFiles != null)
                    {
                        foreach (var quotationGeneralAppFile in QuotationGeneralAppFiles)
                        {
                            if (quotationGeneralAppFile.IsQuotationDefault)
                            {
                                quotationGeneralAppFile.IsSelected = true;
                            }
                        }
                    }
                }
            }

            InitQuotationSpecificFiles();

            // Margins and then conflicts are refreshed through their commands, once the lines and
            // files are in place.
            await RefreshNomenclatureSimulationMarginsCommand.ExecuteAsync(null);
            await RefreshConflictsCommand.ExecuteAsync(null);

            // ResetChanges comes last, after every default, selection and conflict flag has been
            // written.
            ItemToEdit?.ResetChanges();
            return ItemToEdit;
        }

        #endregion
    }
}
