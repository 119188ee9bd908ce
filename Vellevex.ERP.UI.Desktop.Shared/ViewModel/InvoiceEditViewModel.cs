/*
 * Drives the desktop form that edits one invoice or credit note. RefreshCoreAsync loads the lookup
 * lists, then loads the invoice by id, duplicates it, converts it to a credit, or takes an invoice
 * passed in, and finally refreshes the attached-file lists and command states. Contractor and
 * billing customers are picked through dialogs; SelectAddressForCustomerAsync resolves an address
 * and copies the choice to the other side when that side is empty. Invoice lines form an outline
 * through LineLevel: moves and level changes renumber the lines and re-evaluate the line commands.
 * Preview, generation and save first copy the file selections into ItemToEdit through
 * PrepareItemToEditForSave; generation then delivers the PDF and any separate files by email or to
 * a chosen folder.
 */
using CommunityToolkit.Common;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Extensions;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Service.Customer;
using Vellevex.ERP.Model.Service.Document;
using Vellevex.ERP.Model.Service.Settings;
using Vellevex.ERP.Model.Tools;
using Vellevex.ERP.UI.Desktop.Shared.Messages;
using Vellevex.ERP.UI.Desktop.Shared.Providers;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Extensions;
using static Vellevex.ERP.UI.Shared.Extensions.MailHelper;
using Vellevex.ERP.UI.Shared.Managers;
using Vellevex.ERP.UI.Shared.Model;
using System.Diagnostics;
using Vellevex.ERP.UI.Shared;
using Vellevex.ERP.Model.DTO;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media;
using Vellevex.ERP.UI.Desktop.Shared.Extensions;
using System.IO;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public partial class InvoiceEditViewModel : FormViewModelBase<BInvoiceToEdit>
    {
        #region Propriétés

        #region Customer selection

        /// <summary>
        /// Created once in the constructor. SelectCustomersAsync opens its picker with a new
        /// CustomerSelectViewModel, not with this instance.
        /// </summary>
        [ObservableProperty]
        private CustomerSelectViewModel customerSelectVM;

        #endregion Customer selection

        #region Privates

        /// <summary>
        /// Backing field of SelectedLines, created lazily by its getter. That getter also hooks
        /// CollectionChanged, so every selection change refreshes SelectedLine and the line
        /// commands.
        /// </summary>
        private ObservableCollection<BInvoiceLineToEdit> selectedLines;
        /// <summary>
        /// Files attached to the articles used on the invoice lines. RefreshElementsAppFilesAsync
        /// rebuilds this list and sets its IsSelected and IsMerged flags from
        /// ItemToEdit.InvoiceAppFiles.
        /// </summary>
        [ObservableProperty]
        private List<InvoiceElementAppFileToList> invoiceElementAppFiles;
        /// <summary>
        /// Backing field of InvoiceGeneralAppFiles. This holds files not tied to any article;
        /// RefreshInvoiceGeneralAppFilesAsync replaces the list and carries the earlier selection
        /// over by id.
        /// </summary>
        private List<InvoiceGeneralAppFileToList> invoiceGeneralAppFiles;
        private List<NomenclatureSimulationMarginToList> nomenclaturesSimulationsMargins;
        /// <summary>
        /// Backing field of Regulations, filled in RefreshCoreAsync only when the loaded invoice
        /// has an id.
        /// </summary>
        private List<RegulationToList> regulations;
        /// <summary>
        /// Backing flag of ActionForCustomersAfterDuplicate. EraseCustomers or KeepCustomers set it
        /// to true on a duplicate.
        /// </summary>
        private bool actionForCustomersAfterDuplicate;
        /// <summary>
        /// Backing flag of ActionForManifestationAfterDuplicate. The public getter returns true
        /// whenever the form is not a duplicate.
        /// </summary>
        private bool actionForManifestationAfterDuplicate;
        /// <summary>
        /// True while the form shows a copy of an existing invoice; RefreshCoreAsync then runs
        /// InitializeIds on the loaded invoice. A save or generation that returns an id clears it,
        /// so the next refresh reloads that saved invoice as it is.
        /// </summary>
        private bool _openForDuplicate = false;
        /// <summary>
        /// Used only when no id was given. RefreshCoreAsync adopts this object as ItemToEdit and
        /// fills in a missing sending date, due date and payment mode.
        /// </summary>
        private BInvoiceToEdit _invoiceToLoad = null;
        /// <summary>
        /// Gives the credit flag to the blank invoice that RefreshCoreAsync creates when ItemToEdit
        /// is null.
        /// </summary>
        private bool _isCredit = false;
        /// <summary>
        /// When set and the form is not a duplicate, the loaded invoice is replaced by its ToAvoir
        /// conversion. A save or generation that returns an id clears it, so the conversion happens
        /// only once.
        /// </summary>
        private bool _duplicateToAvoir = false;

        #endregion

        #endregion
        #region Listes simples

        /// <summary>
        /// Active VAT rates. AddInvoiceLine falls back to the IsDefault entry, and then to the
        /// first entry, when the billing customer has no rate.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<VATRateToList> vatRates;
        /// <summary>
        /// Active payment modes. The UseRib flag of the selected mode drives IsRibListVisible and
        /// whether a default RibId is assigned.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<PaymentModeToList> paymentModes;
        [ObservableProperty]
        private ObservableCollection<UserToList> users;
        /// <summary>
        /// RIBs offered to the invoice. The IsDefault entry is assigned whenever the chosen payment
        /// mode uses a RIB.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<RIBToList> ribs;

        #endregion

        #region Gestion en cascade

        /// <summary>
        /// Re-entrancy guard. It is true for the whole run of SelectAddressForCustomerAsync,
        /// because setting Customer_Contractor or Customer_Billing there raises
        /// OnItemToEditPropertyChanged, which would otherwise start a second address selection for
        /// the same customer.
        /// </summary>
        private bool _isSelectingAddress = false;

        #endregion

        #region Properties Commandes Bindables

        /// <summary>
        /// Backing fields of the hand-written command properties below. Each property creates its
        /// command on first access, paired with its CanExecute predicate.
        /// </summary>
        private AsyncRelayCommand refreshCustomerContractorCommand;
        private AsyncRelayCommand refreshCustomerBillingCommand;
        private AsyncRelayCommand editCustomerContractorCommand;
        private AsyncRelayCommand editCustomerBillingCommand;
        private RelayCommand addInvoiceLineCommand;
        private RelayCommand moveUpInvoiceLineCommand;
        private RelayCommand moveUpInvoiceLineWithLevelCommand;
        private RelayCommand moveDownInvoiceLineCommand;
        private RelayCommand moveDownInvoiceLineWithLevelCommand;
        private RelayCommand<BInvoiceLineToEdit> lineLevelMinusCommand;
        private RelayCommand<BInvoiceLineToEdit> lineLevelPlusCommand;
        private AsyncRelayCommand refreshGeneralDocumentsCommand;
        /// <summary>
        /// Files specific to this invoice. This exists only once the invoice has an id: the
        /// constructor creates it from the id, and InitInvoiceSpecificFiles rebuilds it from the
        /// current id and state on every refresh.
        /// </summary>
        [ObservableProperty]
        private InvoiceSpecificAppFilesViewModel invoiceSpecificFilesVM;
        /// <summary>
        /// Running counter for one outline depth, used only inside RefreshLevelsTexts.
        /// </summary>
        private class LevelIndex
        {
            /// <summary>
            /// The LineLevel value this counter belongs to.
            /// </summary>
            public short Level { get; set; }
            /// <summary>
            /// How many lines at this depth have been numbered under the current parent; it is
            /// incremented before being written into the label.
            /// </summary>
            public int IndexValue { get; set; }
        }

        #endregion

        #region Private Commandes Bindables

        /// <summary>
        /// Opens the customer creation dialog and, if a customer was created, makes it the
        /// contractor through the normal address selection.
        /// </summary>
        [RelayCommand]
        private async Task CreateCustomerContractorAsync()
        {
            await CreateCustomerAsync(SelectCustomersType.Contractor);
        }
        /// <summary>
        /// Same as the contractor variant, but the new customer goes to the billing side.
        /// </summary>
        [RelayCommand]
        private async Task CreateCustomerBillingAsync()
        {
            await CreateCustomerAsync(SelectCustomersType.Billing);
        }

        /// <summary>
        /// Customer selection needs an invoice to write into.
        /// </summary>
        private bool CanSelectCustomerContractor()
        {
            return ItemToEdit != null;
        }

        /// <summary>
        /// Opens the customer picker, then resolves the address for the contractor side.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanSelectCustomerContractor))]
        private async Task SelectCustomerContractorAsync()
        {
            await SelectCustomersAsync(SelectCustomersType.Contractor);
        }

        private bool CanSelectCustomerBilling()
        {
            return ItemToEdit != null;
        }

        /// <summary>
        /// Opens the customer picker, then resolves the address for the billing side.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanSelectCustomerBilling))]
        private async Task SelectCustomerBillingAsync()
        {
            await SelectCustomersAsync(SelectCustomersType.Billing);
        }

        /// <summary>
        /// Clears both customer sides, their addresses and their headers. On a duplicate this also
        /// records that the user has decided what to do with the copied customers.
        /// </summary>
        [RelayCommand]
        private void EraseCustomers()
        {
            if (ItemToEdit != null)
            {
                ItemToEdit.Customer_Contractor = null;
                ItemToEdit.Address_Contractor = null;
                ItemToEdit.Entete_Contractor = null;
                ItemToEdit.Customer_Billing = null;
                ItemToEdit.Address_Billing = null;
                ItemToEdit.Entete_Billing = null;
                // Once set, ActionForCustomersAfterDuplicate reads true for the rest of the
                // session, because no code here sets it back to false.
                if (_openForDuplicate && !ActionForCustomersAfterDuplicate)
                {
                    ActionForCustomersAfterDuplicate = true;
                }
            }
        }

        /// <summary>
        /// Leaves the copied customers as they are, but records the decision in the same way as
        /// EraseCustomers.
        /// </summary>
        [RelayCommand]
        private void KeepCustomers()
        {
            if (ItemToEdit != null && _openForDuplicate && !ActionForCustomersAfterDuplicate)
            {
                ActionForCustomersAfterDuplicate = true;
            }
        }

        /// <summary>
        /// Sends the current, unsaved state of the invoice to the server for a preview PDF and
        /// opens it. Nothing is saved, and ItemToEdit.Id stays unchanged.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanPreview))]
        private async Task PreviewAsync(bool includeMergedDocuments)
        {
            if (ItemToEdit != null)
            {
                // The server sees only ItemToEdit, so the file selections held in the separate
                // file lists must be copied into it first.
                PrepareItemToEditForSave();
                var response = await _serviceManager.InvoicePrintPreviewAsync(ItemToEdit, includeMergedDocuments, DocumentPrintType.Preview);
                if (response != null)
                {
                    // The name gets the preview suffix. If the response has no ReportData, nothing
                    // is opened.
                    var fileName = CreateInvoicepPdfFileName(true, ItemToEdit.InvoiceNumber);
                    if (response.ReportData != null)
                    {
                        CommonFileTools.OpenByteArrayAsPdfFile(fileName, response.ReportData);
                    }
                }
            }
        }

        /// <summary>
        /// Works like the preview, but always includes merged documents, asks for the Final print
        /// type, and names the file without the preview suffix.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanActualisedInvoice))]
        private async Task ActualisedInvoiceAsync()
        {
            if (ItemToEdit != null)
            {
                PrepareItemToEditForSave();
                var response = await _serviceManager.InvoicePrintPreviewAsync(ItemToEdit, true, DocumentPrintType.Final);
                if (response != null)
                {
                    var fileName = CreateInvoicepPdfFileName(false, ItemToEdit.InvoiceNumber);
                    if (response.ReportData != null)
                    {
                        CommonFileTools.OpenByteArrayAsPdfFile(fileName, response.ReportData);
                    }
                }
            }
        }

        /// <summary>
        /// Asks the server to generate the invoice. On success it stores the new id and number and
        /// delivers the PDF: openEmail true builds a mail message with attachments, false moves the
        /// files to a folder the user picks. Other document lists are then notified and this form
        /// reloads.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanGenerate))]
        private async Task GenerateAsync(bool openEmail)
        {
            if (ItemToEdit != null)
            {
                PrepareItemToEditForSave();
                var response = await _serviceManager.InvoiceGenerateAsync(ItemToEdit);
                // If any of these conditions fails, nothing changes locally and no refresh runs.
                if (response != null && !response.HasErrors && response.SavedItemId.HasValue)
                {
                    ItemToEdit.Id = response.SavedItemId;
                    ItemToEdit.InvoiceNumber = response.NewInvoiceNumber;
                    // Clearing both flags makes the refresh at the end reload the generated
                    // invoice, instead of duplicating or converting it again.
                    _openForDuplicate = false;
                    _duplicateToAvoir = false;
                    var fileName = CreateInvoicepPdfFileName(false, ItemToEdit.InvoiceNumber);
                    if (response.OriginalReportData != null)
                    {
                        // Collects the ids of attached files that are not merged into the PDF;
                        // these travel as separate files beside it. The HasValue filter means the
                        // -1 fallback is never used.
                        var specificFilesIds = ItemToEdit.InvoiceAppFiles?.Where(o => !o.IsMerged && o.AppFileId.HasValue).Select(o => o.AppFileId.GetValueOrDefault(-1)).ToList();
                        if (specificFilesIds == null)
                            specificFilesIds = new List<int>();
                        // Adds the selected specific files that are not merged. Together with the
                        // list above, this decides whether a folder of files is built or only the
                        // PDF is sent.
                        specificFilesIds.AddRange(InvoiceSpecificFilesVM?.Items?.Where(o => o.IsSelected && !o.IsMerged).Select(o => o.Id) ?? new List<int>());

                        // When there are separate files, the PDF and those files are gathered in
                        // one folder. Otherwise only the PDF is emailed or saved.
                        if (specificFilesIds != null && specificFilesIds.Any())
                        {
                            //Get temp folder
                            var invoiceTempPath = CommonFileTools.CreateByteArrayAsPdfFile(fileName, response.OriginalReportData, false, false, true);
                            // The folder of the PDF file just written becomes the folder where the
                            // downloaded files are collected.
                            var invoiceTempFolder = Path.GetDirectoryName(invoiceTempPath);
                            if (!string.IsNullOrEmpty(invoiceTempFolder))
                            {
                                //Get AppFiles
                                var appFiles = new List<InvoiceAppFileToList>();
                                // Pool of all three file lists, so an id from any source can be
                                // resolved to its name and extension.
                                if (InvoiceSpecificFilesVM != null && InvoiceSpecificFilesVM.Items != null)
                                    appFiles.AddRange(InvoiceSpecificFilesVM.Items);
                                if (InvoiceElementAppFiles != null)
                                    appFiles.AddRange(InvoiceElementAppFiles);
                                if (InvoiceGeneralAppFiles != null)
                                    appFiles.AddRange(InvoiceGeneralAppFiles);
                                // Each file is downloaded to the system temp path and then moved
                                // next to the PDF.
                                var tempPathForAppFiles = Path.GetTempPath();
                                //Download all selected files
                                foreach (var invoiceAppFileId in specificFilesIds)
                                {
                                    // Ids that are not found in the pool are skipped without any
                                    // message.
                                    var appFile = appFiles.FirstOrDefault(o => o.Id == invoiceAppFileId);
                                    if (appFile != null)
                                    {

                                        var downloadedFilePath = await _serviceManager.AppFileDownloadAsync(invoiceAppFileId, appFile.Name, tempPathForAppFiles, appFile.Extension);
                                        if (!string.IsNullOrEmpty(downloadedFilePath))
                                        {
                                            CommonFileTools.MoveFileOrDirectory(downloadedFilePath, invoiceTempFolder);
                                        }
                                    }
                                }
                                //Open or save generated directory
                                if (openEmail)
                                {
                                    var filesPath = new List<string>();

                                    // Every file present in the folder is attached, the generated
                                    // PDF included.
                                    foreach (var filePath in Directory.GetFiles(invoiceTempFolder))
                                    {
                                        filesPath.Add(filePath);
                                    }

                                    // Recipients come from the billing customer only; see
                                    // SelectEmailAddressesAsync.
                                    var emailInfos = await SelectEmailAddressesAsync();
                                    var mailPath = MailHelper.CreateOutlookMailMessage(Path.GetTempPath(), fileName, "", emailInfos, filesPath);
                                    if (File.Exists(mailPath))
                                    {
                                        // UseShellExecute lets the operating system open the mail
                                        // file with its associated application.
                                        Process.Start(new ProcessStartInfo(mailPath) { UseShellExecute = true });
                                    }
                                    filesPath = null;
                                }
                                else
                                {
                                    // A null result means the user cancelled; the files then stay
                                    // in the temporary folder.
                                    var folderPath = WindowsExplorerExtensions.SelectFolderPath();
                                    if (folderPath != null)
                                    {
                                        // The folder is opened afterwards so the user sees the
                                        // delivered files.
                                        CommonFileTools.MoveDirectoryContent(invoiceTempFolder, folderPath);
                                        Process.Start(new ProcessStartInfo(folderPath) { UseShellExecute = true });
                                    }
                                }
                                appFiles = null;
                                tempPathForAppFiles = null;
                            }
                            invoiceTempFolder = null;
                        }
                        else
                        {
                            // No separate files: only the PDF is attached to a mail or saved into
                            // the chosen folder.
                            if (openEmail)
                            {
                                var filepath = CommonFileTools.CreateByteArrayAsPdfFile(fileName, response.OriginalReportData, false, false, true);
                                var filesPath = new List<string> { filepath };

                                var emailInfos = await SelectEmailAddressesAsync();
                                var mailPath = MailHelper.CreateOutlookMailMessage(Path.GetTempPath(), fileName, "", emailInfos, filesPath);
                                if (File.Exists(mailPath))
                                {
                                    Process.Start(new ProcessStartInfo(mailPath) { UseShellExecute = true });
                                }
                                filesPath = null;
                            }
                            else
                            {
                                var folderPath = WindowsExplorerExtensions.SelectFolderPath();
                                if (folderPath != null)
                                {
                                    // With saveToFolderPath, the PDF goes to the folder the user
                                    // chose, not to the default location.
                                    CommonFileTools.OpenByteArrayAsPdfFile(fileName, response.OriginalReportData, saveToFolderPath: folderPath);
                                }
                            }
                        }
                    }
                    //Refresh Documents
                    Messenger_SendMessage(new RequestRefreshQuotations());
                    // Other open lists of quotations and invoices are asked to reload.
                    // RefreshCommand then reloads this form from the server with the new id.
                    Messenger_SendMessage(new RequestRefreshInvoices());
                    //Refresh View
                    await RefreshCommand.ExecuteAsync(null);
                }
            }
        }

        /// <summary>
        /// Recalculation only needs an invoice; it does not depend on the lines or customers.
        /// </summary>
        private bool CanRefreshCalcul()
        {
            return ItemToEdit != null;
        }

        [RelayCommand(CanExecute = nameof(CanRefreshCalcul))]
        private void RefreshCalcul()
        {
            // Recomputes the invoice calculations in place; nothing is saved.
            ItemToEdit?.ResfreshCalculs();
        }

        /// <summary>
        /// Removes every selected line, asking for confirmation only when more than one is
        /// selected. It then selects the neighbour of the last removed line and renumbers the
        /// outline.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanRemoveInvoiceLine))]
        private async Task RemoveInvoiceLineAsync()
        {
            if (ItemToEdit != null && ItemToEdit.InvoiceLines != null)
            {
                int? newIndexToSelect = null;
                // The selection is copied to an array first, so the loop works on a fixed set even
                // if SelectedLines changes while lines are removed.
                var linesToRemove = new BInvoiceLineToEdit[SelectedLines.Count];
                SelectedLines.CopyTo(linesToRemove, 0);
                if (linesToRemove.Length > 1)
                {
                    var confirm = await ConfirmAsync("Retirer des lignes", $"Êtes-vous sûr de vouloir retirer les {linesToRemove.Length} lignes sélectionnées ?");
                    if (!confirm)
                        return;
                }
                for (var index = 0; index < linesToRemove.Length; index++)
                {
                    // Only the result for the last removed line is kept. Example: with lines A, B,
                    // C, D and B and D selected, removing B returns 1; removing D (index 2 of A,
                    // C, D) leaves A, C, so 2 is clamped to 1 and C gets selected.
                    newIndexToSelect = RemoveLine(linesToRemove.ElementAt(index));
                }
                // The index is null when the list became empty, and -1 when the last line was no
                // longer in the list; in both cases no selection is set.
                if (newIndexToSelect != null && newIndexToSelect >= 0 && newIndexToSelect.Value < ItemToEdit.InvoiceLines.Count)
                {
                    // Setting SelectedLine replaces the whole selection, which also refreshes the
                    // line commands.
                    SelectedLine = ItemToEdit.InvoiceLines.ElementAtOrDefault(newIndexToSelect.Value);
                }
                RefreshLevelsTexts();
            }
        }

        /// <summary>
        /// Applies an item from the picker to the given line, or to the single selected line when
        /// the command parameter is null. Only a result holding exactly one item is used.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanSelectDocumentLineItem))]
        private async Task SelectDocumentLineItemAsync(BInvoiceLineToEdit line)
        {
            line ??= SelectedLine;
            if (line != null)
            {
                var result = await ViewModelBase.ShowAsDialogAsync<DocumentLineItemSelectView>(new DocumentLineItemSelectViewModel(true, true, false));
                if (result != null && result is List<object> dtoList && dtoList.Count == 1 && dtoList[0] is DocumentLineItemToList lineItem)
                {
                    SetLineItem(line, lineItem);
                }
            }
        }

        #endregion
        #region Public Commands Bindables

        /// <summary>
        /// Reloads the contractor customer from the server and reapplies its details to the
        /// invoice.
        /// </summary>
        public AsyncRelayCommand RefreshCustomerContractorCommand
        {
            get
            {
                refreshCustomerContractorCommand ??= new AsyncRelayCommand(RefreshCustomerContractorAsync,
                                    CanRefreshCustomerContractor);
                return refreshCustomerContractorCommand;
            }
        }

        /// <summary>
        /// Refreshing is possible only when a contractor is set.
        /// </summary>
        private bool CanRefreshCustomerContractor()
        {
            return ItemToEdit != null && ItemToEdit.Customer_Contractor != null;
        }

        private async Task RefreshCustomerContractorAsync()
        {
            await RefreshEntitiesAsync(forceContractor: true);
        }

        /// <summary>
        /// Reloads the billing customer from the server and reapplies its details to the invoice.
        /// </summary>
        public AsyncRelayCommand RefreshCustomerBillingCommand
        {
            get
            {
                refreshCustomerBillingCommand ??= new AsyncRelayCommand(RefreshCustomerBillingAsync,
                                    CanRefreshCustomerBilling);
                return refreshCustomerBillingCommand;
            }
        }

        private bool CanRefreshCustomerBilling()
        {
            return ItemToEdit != null && ItemToEdit.Customer_Billing != null;
        }

        private async Task RefreshCustomerBillingAsync()
        {
            await RefreshEntitiesAsync(forceBilling: true);
        }

        /// <summary>
        /// Fetches the requested customers again by id and calls SetCustomerInfos with the same
        /// flags. If a search returns no item, the current customer object is kept.
        /// </summary>
        private async Task RefreshEntitiesAsync(bool forceContractor = false, bool forceBilling = false)
        {
            if (ItemToEdit != null)
            {
                if (forceContractor && ItemToEdit.Customer_Contractor != null)
                {
                    var contractorResult = await _serviceManager.CustomerSearchAsync(null, null, new int[] { ItemToEdit.Customer_Contractor.Id }, null, null);
                    // A failed or empty search leaves Customer_Contractor unchanged.
                    ItemToEdit.Customer_Contractor = contractorResult?.Items?.FirstOrDefault() ?? ItemToEdit.Customer_Contractor;
                }
                if (forceBilling && ItemToEdit.Customer_Billing != null)
                {
                    var billingResult = await _serviceManager.CustomerSearchAsync(null, null, new int[] { ItemToEdit.Customer_Billing.Id }, null, null);
                    // A failed or empty search leaves Customer_Billing unchanged.
                    ItemToEdit.Customer_Billing = billingResult?.Items?.FirstOrDefault() ?? ItemToEdit.Customer_Billing;
                }
                ItemToEdit.SetCustomerInfos(forceContractor, forceBilling);
            }
        }

        public AsyncRelayCommand EditCustomerContractorCommand
        {
            get
            {
                editCustomerContractorCommand ??= new AsyncRelayCommand(EditCustomerContractorAsync,
                                    CanEditCustomerContractor);
                return editCustomerContractorCommand;
            }
        }

        private bool CanEditCustomerContractor()
        {
            return ItemToEdit != null && ItemToEdit.Customer_Contractor != null;
        }

        /// <summary>
        /// Opens the customer window, waits for it to close, and then reloads the contractor so any
        /// edits show on the invoice.
        /// </summary>
        private async Task EditCustomerContractorAsync()
        {
            if (ItemToEdit != null && ItemToEdit.Customer_Contractor != null)
            {
                await EditCustomerAsync(ItemToEdit.Customer_Contractor.Id);
                await RefreshEntitiesAsync(forceContractor: true);
            }
        }

        public AsyncRelayCommand EditCustomerBillingCommand
        {
            get
            {
                editCustomerBillingCommand ??= new AsyncRelayCommand(EditCustomerBillingAsync,
                                    CanEditCustomerBilling);
                return editCustomerBillingCommand;
            }
        }

        private bool CanEditCustomerBilling()
        {
            return ItemToEdit != null && ItemToEdit.Customer_Billing != null;
        }

        /// <summary>
        /// Opens the customer window, waits for it to close, and then reloads the billing customer
        /// so any edits show on the invoice.
        /// </summary>
        private async Task EditCustomerBillingAsync()
        {
            if (ItemToEdit != null && ItemToEdit.Customer_Billing != null)
            {
                await EditCustomerAsync(ItemToEdit.Customer_Billing.Id);
                await RefreshEntitiesAsync(forceBilling: true);
            }
        }

        /// <summary>
        /// Opens the customer editor as a window, not as a dialog returning a value; callers reload
        /// the customer themselves afterwards.
        /// </summary>
        private async Task EditCustomerAsync(int customerIdToEdit)
        {
            var vm = new CustomerEditViewModel(customerIdToEdit);
            await this.ShowAsWindowAsync<CustomerEditView>(vm);
        }

        public RelayCommand AddInvoiceLineCommand
        {
            get
            {
                addInvoiceLineCommand ??= new RelayCommand(AddInvoiceLine,
                                    CanAddInvoiceLine);
                return addInvoiceLineCommand;
            }
        }
        private bool CanAddInvoiceLine()
        {
            return ItemToEdit != null;
        }
        /// <summary>
        /// Inserts a blank line right after the selected line, or at the end when no single line is
        /// selected. The new line takes the outline level of the line just before it, so it joins
        /// the same group.
        /// </summary>
        private void AddInvoiceLine()
        {
            if (ItemToEdit != null)
            {
                BInvoiceLineToEdit? previousLine = null;
                if (ItemToEdit.InvoiceLines == null)
                    ItemToEdit.InvoiceLines = new ObservableCollection<BInvoiceLineToEdit>();
                // Example: with four lines and the line at index 1 selected, insertAt becomes 2;
                // with no selection it stays 4 and the new line takes the level of the line at
                // index 3.
                var insertAt = ItemToEdit.InvoiceLines.Count;
                if (SelectedLine != null)
                {
                    previousLine = SelectedLine;
                    insertAt = ItemToEdit.InvoiceLines.IndexOf(SelectedLine) + 1;
                }
                else if (insertAt > 0)
                {
                    previousLine = ItemToEdit.InvoiceLines[insertAt - 1];
                }
                // VAT order: the billing customer's rate, then the default active rate, then the
                // first active rate. It stays null when none of these exists.
                var newLine = new BInvoiceLineToEdit { VATRate = ItemToEdit.Customer_Billing?.VATRate ?? VatRates?.FirstOrDefault(v => v.IsDefault) ?? VatRates?.FirstOrDefault() };
                if (previousLine != null)
                {
                    newLine.LineLevel = previousLine.LineLevel;
                }
                else
                {
                    newLine.LineLevel = 0;
                }
                // An index equal to Count means appending.
                if (insertAt >= ItemToEdit.InvoiceLines.Count)
                    ItemToEdit.InvoiceLines.Add(newLine);
                else
                    ItemToEdit.InvoiceLines.Insert(insertAt, newLine);
                RefreshLevelsTexts();
                // Selecting the new line also refreshes the line commands through
                // SelectedLines_CollectionChanged.
                SelectedLine = newLine;
            }
        }

        public RelayCommand MoveUpInvoiceLineCommand
        {
            get
            {
                moveUpInvoiceLineCommand ??= new RelayCommand(MoveUpInvoiceLine,
                                    CanMoveUpInvoiceLine);
                return moveUpInvoiceLineCommand;
            }
        }
        /// <summary>
        /// IndexOf returns -1 for a line that is not in the list, so such a selection is refused as
        /// well as the first line.
        /// </summary>
        private bool CanMoveUpInvoiceLine()
        {
            if (SelectedLine != null)
            {
                if (ItemToEdit != null && ItemToEdit.InvoiceLines != null)
                {
                    var index = ItemToEdit.InvoiceLines.IndexOf(SelectedLine);
                    if (index > 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Swaps the selected line with the one above it, ignoring levels; its child lines do not
        /// follow it.
        /// </summary>
        private void MoveUpInvoiceLine()
        {
            if (SelectedLine != null && ItemToEdit != null && ItemToEdit.InvoiceLines != null)
            {
                var index = ItemToEdit.InvoiceLines.IndexOf(SelectedLine);
                if (index > 0)
                {
                    ItemToEdit.InvoiceLines.Move(index, index - 1);
                    RefreshLevelsTexts();
                    RefreshLevelsCommands();
                }
            }
        }

        public RelayCommand MoveUpInvoiceLineWithLevelCommand
        {
            get
            {
                moveUpInvoiceLineWithLevelCommand ??= new RelayCommand(MoveUpInvoiceLineWithLevel,
                                    CanMoveUpInvoiceLineWithLevel);
                return moveUpInvoiceLineWithLevelCommand;
            }
        }
        /// <summary>
        /// Level 0 lines can move anywhere except the first position. Deeper lines need their
        /// nearest preceding parent (level one less) with at least one line between parent and
        /// selection. Example with levels [0,1,1]: index 2 finds its parent at 0, and 0 &lt; 1, so
        /// it is allowed; index 1 finds parent 0, and 0 &lt; 0 fails.
        /// </summary>
        private bool CanMoveUpInvoiceLineWithLevel()
        {
            if (SelectedLine != null)
            {
                if (ItemToEdit != null && ItemToEdit.InvoiceLines != null)
                {
                    if (SelectedLine.LineLevel == 0)
                    {
                        if (ItemToEdit.InvoiceLines.IndexOf(SelectedLine) > 0)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        var indexOfLine = ItemToEdit.InvoiceLines.IndexOf(SelectedLine);
                        // Take(indexOfLine).Reverse() scans backwards, starting from the line just
                        // above the selection.
                        var parentLine = ItemToEdit.InvoiceLines.Skip(0).Take(indexOfLine).Reverse().FirstOrDefault(o => o.LineLevel == (SelectedLine.LineLevel - 1));
                        if (parentLine != null)
                        {
                            var parentIndex = ItemToEdit.InvoiceLines.IndexOf(parentLine);
                            if (parentIndex < indexOfLine - 1)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Moves the selected line, together with its block of deeper lines, above the nearest
        /// earlier line of the same level. Example with [S(0), a(1), X(0), b(1), Y(0)] and X
        /// selected: the target is S at 0, the block ends at Y (index 4), and the result is [X, b,
        /// S, a, Y].
        /// </summary>
        private void MoveUpInvoiceLineWithLevel()
        {
            if (SelectedLine != null && ItemToEdit != null && ItemToEdit.InvoiceLines != null && CanMoveUpInvoiceLineWithLevel())
            {
                var minimalIndex = ItemToEdit.InvoiceLines.IndexOf(SelectedLine);
                // The nearest earlier line of the same level is the sibling to jump over; its
                // index is where the block lands. Without one, the block stays where it is.
                var parentLine = ItemToEdit.InvoiceLines.Skip(0).Take(minimalIndex).Reverse().FirstOrDefault(o => o.LineLevel == SelectedLine.LineLevel);
                var maximalIndex = parentLine != null ? ItemToEdit.InvoiceLines.IndexOf(parentLine) : minimalIndex;
                // The block ends at the first following line that is not deeper than the
                // selection; with none, it runs to the end of the list.
                var ancestorLine = ItemToEdit.InvoiceLines.Skip(minimalIndex + 1).FirstOrDefault(o => o.LineLevel <= SelectedLine.LineLevel);
                var indexToMoveAt = ancestorLine != null ? ItemToEdit.InvoiceLines.IndexOf(ancestorLine) : ItemToEdit.InvoiceLines.Count;
                var offsetIndex = 0;
                for (var indexToMove = minimalIndex; indexToMove < indexToMoveAt; indexToMove++)
                {
                    // Moving a line from a later index to an earlier one does not shift the lines
                    // after it, so the next block line is still at indexToMove + 1.
                    ItemToEdit.InvoiceLines.Move(indexToMove, maximalIndex + offsetIndex);
                    offsetIndex++;
                }
                RefreshLevelsTexts();
                RefreshLevelsCommands();
            }
        }
        public RelayCommand MoveDownInvoiceLineCommand
        {
            get
            {
                moveDownInvoiceLineCommand ??= new RelayCommand(MoveDownInvoiceLine,
                                    CanMoveDownInvoiceLine);
                return moveDownInvoiceLineCommand;
            }
        }
        /// <summary>
        /// True for any line that is in the list and is not the last one.
        /// </summary>
        private bool CanMoveDownInvoiceLine()
        {
            if (SelectedLine != null)
            {
                if (ItemToEdit != null && ItemToEdit.InvoiceLines != null)
                {
                    if (ItemToEdit.InvoiceLines.IndexOf(SelectedLine) < ItemToEdit.InvoiceLines.Count - 1)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Swaps the selected line with the one below it, ignoring levels; its child lines stay in
        /// place.
        /// </summary>
        private void MoveDownInvoiceLine()
        {
            if (SelectedLine != null && ItemToEdit != null && ItemToEdit.InvoiceLines != null)
            {
                var index = ItemToEdit.InvoiceLines.IndexOf(SelectedLine);
                if (index < ItemToEdit.InvoiceLines.Count - 1)
                {
                    ItemToEdit.InvoiceLines.Move(index, index + 1);
                    RefreshLevelsTexts();
                    RefreshLevelsCommands();
                }
            }
        }
        public RelayCommand MoveDownInvoiceLineWithLevelCommand
        {
            get
            {
                moveDownInvoiceLineWithLevelCommand ??= new RelayCommand(MoveDownInvoiceLineWithLevel,
                                    CanMoveDownInvoiceLineWithLevel);
                return moveDownInvoiceLineWithLevelCommand;
            }
        }
        /// <summary>
        /// Level 0 lines need some later level 0 line. Deeper lines need a later sibling before the
        /// end of their parent's group, which ends at the next line one level up. Example with
        /// levels [0,1,1,0]: index 1 searches index 2 and finds a level 1 line; index 2 has nothing
        /// before the boundary at 3.
        /// </summary>
        private bool CanMoveDownInvoiceLineWithLevel()
        {
            if (SelectedLine != null)
            {
                if (ItemToEdit != null && ItemToEdit.InvoiceLines != null)
                {
                    if (SelectedLine.LineLevel == 0)
                    {
                        var indexOfLine = ItemToEdit.InvoiceLines.IndexOf(SelectedLine);
                        if (ItemToEdit.InvoiceLines.Skip(indexOfLine + 1).FirstOrDefault(o => o.LineLevel == SelectedLine.LineLevel) != null)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        var indexOfLine = ItemToEdit.InvoiceLines.IndexOf(SelectedLine);
                        var ancestorLine = ItemToEdit.InvoiceLines.Skip(indexOfLine + 1).FirstOrDefault(o => o.LineLevel == SelectedLine.LineLevel - 1);
                        var minimalIndex = 0;
                        if (ancestorLine != null)
                        {
                            minimalIndex = ItemToEdit.InvoiceLines.IndexOf(ancestorLine);
                        }
                        // minimalIndex stays 0 only when no boundary was found, since a found
                        // boundary lies after the selection; the search then covers the rest of
                        // the list.
                        var nextLine = ItemToEdit.InvoiceLines.Skip(indexOfLine + 1).Take((minimalIndex > 0 ? minimalIndex : ItemToEdit.InvoiceLines.Count) - indexOfLine - 1).FirstOrDefault(o => o.LineLevel == SelectedLine.LineLevel);
                        if (nextLine != null)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Swaps the selected block with the next block of the same level. Example with [X(0),
        /// a(1), Y(0), b(1), Z(0)] and X selected: the selected block ends at Y (index 2), the next
        /// block ends at Z (index 4), and the result is [Y, b, X, a, Z].
        /// </summary>
        private void MoveDownInvoiceLineWithLevel()
        {
            if (SelectedLine != null && ItemToEdit != null && ItemToEdit.InvoiceLines != null && CanMoveDownInvoiceLineWithLevel())
            {
                var minimalIndex = ItemToEdit.InvoiceLines.IndexOf(SelectedLine);
                var minimalLine = ItemToEdit.InvoiceLines.Skip(minimalIndex + 1).FirstOrDefault(o => o.LineLevel <= SelectedLine.LineLevel);
                // When no following line qualifies, indexToMoveAt equals minimalIndex and the loop
                // below does nothing.
                var indexToMoveAt = minimalLine != null ? ItemToEdit.InvoiceLines.IndexOf(minimalLine) : minimalIndex;
                var maximalLine = ItemToEdit.InvoiceLines.Skip(indexToMoveAt + 1).FirstOrDefault(o => o.LineLevel <= SelectedLine.LineLevel);
                var maximalIndex = maximalLine != null ? ItemToEdit.InvoiceLines.IndexOf(maximalLine) : ItemToEdit.InvoiceLines.Count;
                var offsetIndex = 0;
                // The block is walked from its last line to its first. Moving an earlier line to a
                // later index leaves the lines before it in place, so the lines not yet moved keep
                // their indexes.
                for (var indexToMove = indexToMoveAt - 1; indexToMove >= minimalIndex; indexToMove--)
                {
                    ItemToEdit.InvoiceLines.Move(indexToMove, maximalIndex - 1 - offsetIndex);
                    offsetIndex++;
                }

                RefreshLevelsTexts();
                RefreshLevelsCommands();
            }
        }

        /// <summary>
        /// Takes the line to change as the command parameter, not the selection, so each row can
        /// carry its own button.
        /// </summary>
        public RelayCommand<BInvoiceLineToEdit?> LineLevelMinusCommand
        {
            get
            {
                lineLevelMinusCommand ??= new RelayCommand<BInvoiceLineToEdit?>(LineLevelMinus,
                                    CanLineLevelMinus);
                return lineLevelMinusCommand;
            }
        }

        /// <summary>
        /// A null LineLevel compares as not greater than 0, so the command is disabled for it.
        /// </summary>
        private bool CanLineLevelMinus(BInvoiceLineToEdit? line)
        {
            if (line != null)
            {
                if (line.LineLevel > 0)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Only this line moves up one level; its deeper lines keep their levels, and renumbering
        /// regroups them.
        /// </summary>
        private void LineLevelMinus(BInvoiceLineToEdit? line)
        {
            if (line != null)
            {
                if (line.LineLevel != null)
                {
                    if (line.LineLevel.Value > 0)
                    {
                        line.LineLevel = (short?)(line.LineLevel - 1);
                        RefreshLevelsTexts();
                        RefreshLevelsCommands();
                    }
                }
            }
        }


        public RelayCommand<BInvoiceLineToEdit?> LineLevelPlusCommand
        {
            get
            {
                lineLevelPlusCommand ??= new RelayCommand<BInvoiceLineToEdit?>(LineLevelPlus,
                                    CanLineLevelPlus);
                return lineLevelPlusCommand;
            }
        }
        /// <summary>
        /// A line may go one level deeper only when the line above is at least as deep. This keeps
        /// each line at most one level below its predecessor. Example: above 1 and this 1 is
        /// allowed (it becomes 2); above 0 and this 1 is refused.
        /// </summary>
        private bool CanLineLevelPlus(BInvoiceLineToEdit? line)
        {
            if (line != null)
            {
                if (ItemToEdit != null && ItemToEdit.InvoiceLines != null)
                {
                    var index = ItemToEdit.InvoiceLines.IndexOf(line);
                    if (index > 0)
                    {
                        if (ItemToEdit.InvoiceLines[index - 1]?.LineLevel >= line.LineLevel)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Increments the level of this line only; nothing happens when LineLevel is null.
        /// </summary>
        private void LineLevelPlus(BInvoiceLineToEdit? line)
        {
            if (line != null)
            {
                if (line.LineLevel != null)
                {
                    line.LineLevel = (short?)(line.LineLevel + 1);
                    RefreshLevelsTexts();
                    RefreshLevelsCommands();
                }
            }
        }

        #endregion
        #region Commands Checks and Refresh

        /// <summary>
        /// Gives every line its position in LineIndex and builds an outline label from its level.
        /// Example with levels [0,1,1,0,1]: the labels are 1, 1.1, 1.2, 2, 2.1.
        /// </summary>
        private void RefreshLevelsTexts()
        {
            if (ItemToEdit != null && ItemToEdit.InvoiceLines != null)
            {
                short previousLevel = 0;
                var indexes = new List<LevelIndex>();
                short indexToUpdate = 0;
                foreach (var line in ItemToEdit.InvoiceLines)
                {
                    // Every line gets a LineIndex, including lines with a null level, which get no
                    // label.
                    line.LineIndex = indexToUpdate;
                    indexToUpdate++;
                    if (line.LineLevel != null)
                    {
                        if (line.LineLevel != previousLevel)
                        {
                            if (line.LineLevel < previousLevel)
                                indexes.RemoveAll(o => o.Level > (line.LineLevel ?? 0));
                            previousLevel = line.LineLevel.Value;
                        }
                        var levelIndex = indexes.FirstOrDefault(o => o.Level == line.LineLevel);
                        if (levelIndex == null)
                        {
                            levelIndex = new LevelIndex() { Level = line.LineLevel.Value, IndexValue = 0 };
                            indexes.Add(levelIndex);
                        }
                        var level = 0;
                        string levelText = string.Empty;
                        // The prefix is built from the current counter of each shallower level;
                        // previousLevel now equals this line's level.
                        while (level < previousLevel)
                        {
                            var levelIndexForPrefix = indexes.FirstOrDefault(o => o.Level == level);
                            levelText += levelIndexForPrefix?.IndexValue + ".";
                            level++;
                        }
                        // The counter is incremented first, so the first line at any depth is
                        // numbered 1, not 0.
                        levelIndex.IndexValue++;
                        levelText += levelIndex.IndexValue;
                        line.LineLevelText = levelText;
                    }
                }
            }
        }
        /// <summary>
        /// Re-evaluates the line commands after any reordering, level change or selection change.
        /// </summary>
        private void RefreshLevelsCommands()
        {
            MoveUpInvoiceLineCommand.NotifyCanExecuteChanged();
            MoveUpInvoiceLineWithLevelCommand.NotifyCanExecuteChanged();
            MoveDownInvoiceLineCommand.NotifyCanExecuteChanged();
            MoveDownInvoiceLineWithLevelCommand.NotifyCanExecuteChanged();
            LineLevelMinusCommand.NotifyCanExecuteChanged();
            LineLevelPlusCommand.NotifyCanExecuteChanged();
            RemoveInvoiceLineCommand.NotifyCanExecuteChanged();
        }

        /// <summary>
        /// Enabled when something is selected and every selected line still belongs to the invoice.
        /// </summary>
        private bool CanRemoveInvoiceLine()
        {
            return SelectedLines.Any()
                && ItemToEdit != null
                && ItemToEdit.InvoiceLines != null
                && SelectedLines.All(ql => ItemToEdit.InvoiceLines.Contains(ql));
        }

        /// <summary>
        /// Refused when the invoice is marked not editable, or when there is neither a parameter
        /// line nor a single selected line.
        /// </summary>
        private bool CanSelectDocumentLineItem(BInvoiceLineToEdit line)
        {
            return ItemToEdit != null
                && !ItemToEdit.IsNotEditable
                && (line ?? SelectedLine) != null;
        }

        /// <summary>
        /// Rebuilds the article file list from the articles on the current lines and marks the
        /// files already attached. When no line has an article, or the search returns nothing, the
        /// existing list is left unchanged.
        /// </summary>
        [RelayCommand]
        protected async Task RefreshElementsAppFilesAsync()
        {
            if (ItemToEdit != null && ItemToEdit.InvoiceLines != null)
            {
                var taskForArticles = GetInvoiceArticleAppFilesAsync();
                // GetResultOrDefault reads the result of the completed task.
                await Task.WhenAll(taskForArticles);
                var articles = taskForArticles?.GetResultOrDefault();
                if (articles != null)
                {
                    InvoiceElementAppFiles = new List<InvoiceElementAppFileToList>();
                    articles.ForEach(aaf =>
                    {
                        InvoiceElementAppFiles.Add(new InvoiceElementAppFileToList(aaf));
                    });
                    InvoiceElementAppFiles.ForEach(qeaf =>
                    {

                        // A file counts as selected exactly when ItemToEdit.InvoiceAppFiles holds
                        // its id, and its merged flag is copied from there.
                        var invoiceAppFile = ItemToEdit.InvoiceAppFiles?.FirstOrDefault(b => b.AppFileId == qeaf.Id);
                        qeaf.IsSelected = invoiceAppFile != null;
                        qeaf.IsMerged = invoiceAppFile?.IsMerged ?? false;
                    });
                }
            }
        }

        /// <summary>
        /// Returns null when no line references an article or the search gives no response;
        /// RefreshElementsAppFilesAsync treats null as "keep the current list".
        /// </summary>
        protected async Task<List<InvoiceArticleAppFileToList>> GetInvoiceArticleAppFilesAsync()
        {
            var result = new List<InvoiceArticleAppFileToList>();
            if (ItemToEdit != null && ItemToEdit.InvoiceLines != null)
            {
                // The filter makes the -1 fallback unreachable. Ids repeat when several lines use
                // the same article.
                var articlesIds = ItemToEdit.InvoiceLines.Where(o => o.ArticleId != null).Select(o => o.ArticleId ?? -1).ToArray();
                if (articlesIds != null && articlesIds.Any())
                {
                    var invoiceArticleAppFilesResponse = await _serviceManager.InvoiceArticleAppFilesSearchAsync(articlesIds);
                    if (invoiceArticleAppFilesResponse != null)
                    {
                        return invoiceArticleAppFilesResponse.Items?.ToList();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Reloads the general file list; its predicate always allows it.
        /// </summary>
        public AsyncRelayCommand RefreshGeneralDocumentsCommand
        {
            get
            {
                refreshGeneralDocumentsCommand ??= new AsyncRelayCommand(RefreshInvoiceGeneralAppFilesAsync,
                                    CanRefreshInvoiceGeneralAppFiles);
                return refreshGeneralDocumentsCommand;
            }
        }

        private bool CanRefreshInvoiceGeneralAppFiles()
        {
            return true;
        }

        /// <summary>
        /// Reloads the general files and copies the IsSelected and IsMerged flags of previously
        /// selected entries onto the new objects with the same id. If the search fails, the old
        /// list stays.
        /// </summary>
        protected async Task RefreshInvoiceGeneralAppFilesAsync()
        {
            var invoiceGeneralAppFilesResponse = await _serviceManager.InvoiceGeneralAppFilesSearchAsync();
            if (invoiceGeneralAppFilesResponse != null && invoiceGeneralAppFilesResponse.Items != null)
            {
                if (InvoiceGeneralAppFiles != null && InvoiceGeneralAppFiles.Any())
                {
                    foreach (var selectedInvoiceGeneralAppfile in InvoiceGeneralAppFiles.Where(o => o.IsSelected))
                    {
                        foreach (var newInvoice in invoiceGeneralAppFilesResponse.Items.Where(o => o.Id == selectedInvoiceGeneralAppfile.Id))
                        {
                            newInvoice.IsSelected = selectedInvoiceGeneralAppfile.IsSelected;
                            newInvoice.IsMerged = selectedInvoiceGeneralAppfile.IsMerged;
                        }
                    }
                }
                // The whole list is replaced, so the view rebinds to the new objects.
                InvoiceGeneralAppFiles = invoiceGeneralAppFilesResponse.Items?.ToList();
            }
        }

        #endregion
        #region Propriétés publiques

        /// <summary>
        /// Multi-selection of lines from the view. SelectedLine and the line commands are derived
        /// from it.
        /// </summary>
        public ObservableCollection<BInvoiceLineToEdit> SelectedLines
        {
            get
            {
                if (selectedLines == null)
                {
                    selectedLines = new ObservableCollection<BInvoiceLineToEdit>();
                    selectedLines.CollectionChanged += SelectedLines_CollectionChanged;
                }
                return selectedLines;
            }
        }

        /// <summary>
        /// Returns a line only when exactly one is selected. Setting a line replaces the selection
        /// with that line; setting null is ignored, so it cannot clear the selection.
        /// </summary>
        public BInvoiceLineToEdit? SelectedLine
        {
            get
            {
                if (SelectedLines.Count != 1)
                    return null;
                return SelectedLines.SingleOrDefault();
            }
            set
            {
                if (value != null)
                {
                    SelectedLines.Clear();
                    SelectedLines.Add(value);
                }
            }
        }

        /// <summary>
        /// Raised on any selection change, so SelectedLine bindings and the line commands update
        /// together.
        /// </summary>
        private void SelectedLines_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(nameof(SelectedLine));
            RefreshLevelsCommands();
        }

        /// <summary>
        /// Both providers wrap _serviceManager and are created in the constructor.
        /// </summary>
        public DocumentLineItemsProvider ItemsProvider { get; private set; }
        public CustomersProvider CustomersProvider { get; private set; }

        public List<InvoiceGeneralAppFileToList> InvoiceGeneralAppFiles
        {
            get { return invoiceGeneralAppFiles; }
            set { SetProperty(ref invoiceGeneralAppFiles, value); }
        }

        public List<NomenclatureSimulationMarginToList> NomenclaturesSimulationsMargins
        {
            get { return nomenclaturesSimulationsMargins; }
            set { SetProperty(ref nomenclaturesSimulationsMargins, value); }
        }

        /// <summary>
        /// Computed on each read and not raised automatically. It is notified after a payment mode
        /// change and after each refresh.
        /// </summary>
        public bool IsRibListVisible
        {
            get
            {
                if (ItemToEdit != null)
                {
                    if (ItemToEdit.PaymentModeId != null)
                        if (PaymentModes?.FirstOrDefault(o => o.Id == ItemToEdit.PaymentModeId.Value)?.UseRib ?? false)
                            return true;
                }
                return false;
            }
        }

        public List<RegulationToList> Regulations
        {
            get { return regulations; }
            set { SetProperty(ref regulations, value); }
        }

        /// <summary>
        /// Always true when the form is not a duplicate. For a duplicate it stays false until
        /// EraseCustomers or KeepCustomers runs.
        /// </summary>
        public bool ActionForCustomersAfterDuplicate
        {
            get { return (!_openForDuplicate) || actionForCustomersAfterDuplicate; }
            private set { SetProperty(ref actionForCustomersAfterDuplicate, value); }
        }

        public bool ActionForManifestationAfterDuplicate
        {
            get { return (!_openForDuplicate) || actionForManifestationAfterDuplicate; }
            private set { SetProperty(ref actionForManifestationAfterDuplicate, value); }
        }

        #endregion
        #region Construction

        /// <summary>
        /// Only records the options and builds a stub ItemToEdit with its Id and IsCredit. The data
        /// is loaded later by RefreshCoreAsync, through OnLoadedAsync.
        /// </summary>
        public InvoiceEditViewModel(int? invoiceId = null, bool openForDuplicate = false, BInvoiceToEdit invoice = null, bool isCredit = false, bool duplicateToAvoir = false)
        {
            //Initialize ItemToEdit
            ItemToEdit = new BInvoiceToEdit() { Id = invoiceId, IsCredit = isCredit };
            _openForDuplicate = openForDuplicate;
            _invoiceToLoad = invoice;
            _isCredit = isCredit;
            _duplicateToAvoir = duplicateToAvoir;
            //Init custom/provider vm
            CustomerSelectVM = new CustomerSelectViewModel();
            ItemsProvider = new DocumentLineItemsProvider(_serviceManager);
            CustomersProvider = new CustomersProvider(_serviceManager);
            //Init file vm
            InvoiceSpecificFilesVM = invoiceId != null ? new InvoiceSpecificAppFilesViewModel(invoiceId.Value, InvoiceState.Generated) : null;
            //Commands events
            PreviewCommand.PropertyChanged += Commands_PropertyChanged;
            // The three document commands report changes to their running state, so IsEnabled and
            // Status can be raised again.
            ActualisedInvoiceCommand.PropertyChanged += Commands_PropertyChanged;
            GenerateCommand.PropertyChanged += Commands_PropertyChanged;
            //Events
            PropertyChanged += InvoiceEditViewModel_PropertyChanged;

        }

        private void InvoiceEditViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ItemToEdit))
            {
                var ite = ItemToEdit;
            }
        }

        #endregion
        #region Surcharges

        /// <summary>
        /// The invoice number appears only when the invoice has an id and a non-blank number;
        /// otherwise a draft label is shown. Credits use credit wording.
        /// </summary>
        public override string ViewTitle
        {
            get
            {
                if (ItemToEdit != null)
                {
                    if (ItemToEdit.Id != null &&
                       !string.IsNullOrWhiteSpace(ItemToEdit.InvoiceNumber))
                    {
                        return ItemToEdit.IsCredit ? $"Avoir n°{ItemToEdit.InvoiceNumber}" : $"Facture n°{ItemToEdit.InvoiceNumber}";
                    }
                }
                return ItemToEdit?.IsCredit ?? false ? "Avoir en composition" : "Facture en composition";
            }
        }

        /// <summary>
        /// An existing id means an invoice taken up again; no id means a new invoice, with credit
        /// wording when IsCredit is set.
        /// </summary>
        public override string ViewSubtitle
        {
            get
            {
                if (ItemToEdit != null)
                {
                    if (ItemToEdit.Id != null)
                    {
                        return ItemToEdit.IsCredit ? "Reprise d'avoir" : "Reprise de facture";
                    }
                }
                return ItemToEdit?.IsCredit ?? false ? "Nouvel avoir" : "Nouvelle facture";
            }
        }

        /// <summary>
        /// Credits use a different icon resource than invoices.
        /// </summary>
        public override Geometry ViewGeometry
        {
            get
            {
                if (ItemToEdit != null && ItemToEdit.IsCredit)
                {
                    return FindGeometry("CurrencyEurOff");
                }
                return FindGeometry("CurrencyEur");
            }
        }

        /// <summary>
        /// The whole form is disabled while preview, actualise or generate is running.
        /// </summary>
        public override bool IsEnabled
        {
            get
            {
                return base.IsEnabled && !PreviewCommand.IsRunning && !ActualisedInvoiceCommand.IsRunning && !GenerateCommand.IsRunning;
            }
        }

        /// <summary>
        /// A status from the base class wins; the preparing message appears only when there is none
        /// and a document command is running.
        /// </summary>
        public override string? Status
        {
            get
            {
                var result = base.Status;
                if (string.IsNullOrEmpty(result))
                {
                    if (ItemToEdit != null)
                    {
                        if (PreviewCommand.IsRunning || GenerateCommand.IsRunning || ActualisedInvoiceCommand.IsRunning)
                        {
                            result = "Préparation de votre " + (ItemToEdit.IsCredit ? "avoir" : "facture") + " en cours...";
                        }
                    }

                }
                return result;
            }
        }

        private void Commands_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(IsEnabled));
            OnPropertyChanged(nameof(Status));
        }

        /// <summary>
        /// Loading starts when the view is loaded, not in the constructor.
        /// </summary>
        protected override async Task OnLoadedAsync()
        {
            await RefreshCommand.ExecuteAsync(null);
        }

        /// <summary>
        /// Reacts to edits of the invoice fields. A customer set from outside address selection
        /// triggers address selection; a payment mode change sets or clears the RIB; a sending date
        /// change recomputes the due date.
        /// </summary>
        public override async void OnItemToEditPropertyChanged(PropertyChangedEventArgs e)
        {
            // Customer command availability depends on which customers are set, so it is refreshed
            // on every field change.
            RefreshCustomersCommands();
            if (ItemToEdit != null)
            {
                if (e.PropertyName == nameof(BInvoiceToEdit.Customer_Contractor))
                {
                    // The guard prevents re-entry when SelectAddressForCustomerAsync itself sets
                    // Customer_Contractor.
                    if (!_isSelectingAddress && ItemToEdit.Customer_Contractor != null)
                    {
                       await SelectAddressForCustomerAsync(SelectCustomersType.Contractor, ItemToEdit.Customer_Contractor);
                        ItemToEdit.SetCustomerInfos(true);
                    }
                }
                else if (e.PropertyName == nameof(BInvoiceToEdit.Customer_Billing))
                {
                    if (!_isSelectingAddress && ItemToEdit.Customer_Billing != null)
                    {
                        await SelectAddressForCustomerAsync(SelectCustomersType.Billing, ItemToEdit.Customer_Billing);
                        ItemToEdit.SetCustomerInfos(forceBilling: true);
                    }
                }
                else if (e.PropertyName == nameof(BInvoiceToEdit.PaymentModeId))
                {
                    // A payment mode that uses a RIB gets the default RIB; any other mode clears
                    // RibId. A cleared payment mode leaves RibId as it is.
                    if (ItemToEdit != null && ItemToEdit.PaymentModeId != null)
                    {
                        if (PaymentModes?.FirstOrDefault(o => o.Id == ItemToEdit.PaymentModeId.Value)?.UseRib ?? false)
                        {
                            ItemToEdit.RibId = Ribs?.FirstOrDefault(o => o.IsDefault)?.Id;
                        }
                        else
                        {
                            ItemToEdit.RibId = null;
                        }
                    }
                    OnPropertyChanged(nameof(IsRibListVisible));
                }
                else if (e.PropertyName == nameof(BInvoiceToEdit.SendingDate))
                {
                    // The due date follows the sending date each time the sending date changes.
                    SetDueDate();
                }
            }
        }

        /// <summary>
        /// Invoices use the billing customer's category terms, with 0 days and no end-of-month rule
        /// when there is no category. Credits fall due on their sending date. An invoice without a
        /// sending date keeps its due date.
        /// </summary>
        private void SetDueDate()
        {
            if (ItemToEdit != null)
            {
                if (!ItemToEdit.IsCredit && ItemToEdit.SendingDate != null)
                    ItemToEdit.DueDate = ItemToEdit.SendingDate.GetDueDate(ItemToEdit.Customer_Billing?.Category?.Ech_DaysCount ?? 0, ItemToEdit.Customer_Billing?.Category?.Ech_EndOfMonth ?? false);
                else if (ItemToEdit.IsCredit)
                    ItemToEdit.DueDate = ItemToEdit.SendingDate;
            }
        }
        /// <summary>
        /// Called at the end of each refresh, because ItemToEdit may have been replaced and every
        /// predicate depends on it.
        /// </summary>
        private void RefreshAllCommands()
        {
            GenerateCommand.NotifyCanExecuteChanged();
            PreviewCommand.NotifyCanExecuteChanged();
            ActualisedInvoiceCommand.NotifyCanExecuteChanged();
            RefreshCalculCommand.NotifyCanExecuteChanged();
            AddInvoiceLineCommand.NotifyCanExecuteChanged();
            MoveUpInvoiceLineCommand.NotifyCanExecuteChanged();
            MoveUpInvoiceLineWithLevelCommand.NotifyCanExecuteChanged();
            MoveDownInvoiceLineCommand.NotifyCanExecuteChanged();
            MoveDownInvoiceLineWithLevelCommand.NotifyCanExecuteChanged();
            LineLevelMinusCommand.NotifyCanExecuteChanged();
            LineLevelPlusCommand.NotifyCanExecuteChanged();
            RemoveInvoiceLineCommand.NotifyCanExecuteChanged();
            SelectDocumentLineItemCommand.NotifyCanExecuteChanged();
            RefreshElementsAppFilesCommand.NotifyCanExecuteChanged();
            RefreshGeneralDocumentsCommand.NotifyCanExecuteChanged();
            RefreshCustomersCommands();
        }

        /// <summary>
        /// Called after customer changes, since the refresh, edit and select commands depend on the
        /// current customers.
        /// </summary>
        private void RefreshCustomersCommands()
        {
            CreateCustomerContractorCommand.NotifyCanExecuteChanged();
            SelectCustomerContractorCommand.NotifyCanExecuteChanged();
            RefreshCustomerContractorCommand.NotifyCanExecuteChanged();
            EditCustomerContractorCommand.NotifyCanExecuteChanged();
            CreateCustomerBillingCommand.NotifyCanExecuteChanged();
            SelectCustomerBillingCommand.NotifyCanExecuteChanged();
            RefreshCustomerBillingCommand.NotifyCanExecuteChanged();
            EditCustomerBillingCommand.NotifyCanExecuteChanged();
        }

        /// <summary>
        /// Loads the lookup lists, then builds ItemToEdit in one of three ways: from the server by
        /// id, from the invoice passed in, or as a blank invoice. It then refreshes the file lists,
        /// marks the selected files, resets change tracking and re-evaluates commands and view
        /// texts.
        /// </summary>
        protected override async Task<object?> RefreshCoreAsync()
        {
            var taskForRefreshVATRates = RefreshVATRatesAsync();
            var taskForRefreshPaymentModesRates = RefreshPaymentModesAsync();
            var taskForRefreshRibs = RefreshRibsAsync();
            RefreshUsersAsync();
            var usersResult = await _serviceManager.UserSearchAsync(); //Use await because previous method is not able to manage error side of response
            if (usersResult != null && usersResult.Items != null)
            {
                Users = new ObservableCollection<UserToList>(usersResult.Items);
            }
            var paymentModesResult = await _serviceManager.PaymentModesSearchAsync(isActive: true); //Use await because previous method is not able to manage error side of response
            if (paymentModesResult != null && paymentModesResult.Items != null)
            {
                PaymentModes = new ObservableCollection<PaymentModeToList>(paymentModesResult.Items);
            }
            var ribsResult = await _serviceManager.RIBsSearchAsync(isActive: true); //Use await because previous method is not able to manage error side of response
            if (ribsResult != null && ribsResult.Items != null)
            {
                Ribs = new ObservableCollection<RIBToList>(ribsResult.Items);
            }

            // All lookup lists must be loaded before ItemToEdit is built, since the payment mode
            // and RIB defaults below read PaymentModes and Ribs.
            await Task.WhenAll(taskForRefreshVATRates, taskForRefreshPaymentModesRates, taskForRefreshRibs);

            // ItemToEdit can be null here when a previous load by id returned nothing.
            if (ItemToEdit == null)
                ItemToEdit = new BInvoiceToEdit() { IsCredit = _isCredit };
            if (ItemToEdit.Id != null)
            {
                // The stub is replaced by the server copy; a null result skips the regulations and
                // leaves the form empty.
                ItemToEdit = await _serviceManager.InvoiceGetForEditAsync(ItemToEdit.Id);
                if (ItemToEdit != null)
                {

                    if (_openForDuplicate)
                    {
                        // For a duplicate, InitializeIds is applied to the loaded copy. The
                        // regulation lookup below runs only if Id is still set afterwards.
                        ItemToEdit.InitializeIds();
                    }
                    else if (_duplicateToAvoir)
                    {
                        // ToAvoir returns a new object that replaces the loaded invoice.
                        ItemToEdit = ItemToEdit.ToAvoir();
                    }
                }
                if (ItemToEdit != null && ItemToEdit.Id != null)
                {
                    var regulationResponse = await _serviceManager.RegulationsSearchAsync(invoiceId: ItemToEdit.Id);
                    Regulations = regulationResponse?.Items?.ToList();
                }
            }
            else if (_invoiceToLoad != null)
            {
                // Defaults for an invoice passed in: today's sending date, a due date from
                // GetDueDate(30, true) for non-credits, the default payment mode, and the default
                // RIB when that mode uses one.
                ItemToEdit = _invoiceToLoad;
                if (ItemToEdit.SendingDate == null)
                {
                    ItemToEdit.SendingDate = DateTime.Today;
                    if (!ItemToEdit.IsCredit)
                        ItemToEdit.DueDate = ItemToEdit.SendingDate.GetDueDate(30, true);
                }
                if (ItemToEdit.PaymentModeId == null)
                {
                    var @paymentModeDefault = PaymentModes?.FirstOrDefault(o => o.IsDefault);
                    if (@paymentModeDefault != null)
                    {
                        ItemToEdit.PaymentModeId = @paymentModeDefault.Id;
                        if (ItemToEdit.RibId == null && @paymentModeDefault.UseRib)
                        {
                            var @ribDefault = Ribs?.FirstOrDefault(o => o.IsDefault);
                            ItemToEdit.RibId = @ribDefault?.Id;
                        }
                    }
                }
            }
            else if (ItemToEdit != null)
            {
                // A blank new invoice is sent now and falls due two months later. Example: sent 15
                // March, due 15 May.
                if (ItemToEdit.SendingDate == null)
                    ItemToEdit.SendingDate = DateTime.Now;
                if (ItemToEdit.DueDate == null)
                    ItemToEdit.DueDate = ItemToEdit.SendingDate.Value.AddMonths(2);
            }
            // Renumbering and the article file refresh must follow loading, because both read the
            // loaded invoice lines.
            RefreshLevelsTexts();
            await RefreshElementsAppFilesAsync();
            await RefreshInvoiceGeneralAppFilesAsync();
            //Refresh manifestations
            if (ItemToEdit != null && ItemToEdit.Id != null)
            {
                // For a saved invoice, the files listed in InvoiceAppFiles are marked selected in
                // both lists, with their merged flag. An unsaved invoice instead preselects the
                // general files flagged IsInvoiceDefault.
                if (ItemToEdit.InvoiceAppFiles != null && ItemToEdit.InvoiceAppFiles.Any())
                {
                    foreach (var invoiceAppFile in ItemToEdit.InvoiceAppFiles)
                    {
                        if (InvoiceElementAppFiles != null)
                        {
                            foreach (var invoiceElementAppFile in InvoiceElementAppFiles.Where(o => o.Id == invoiceAppFile.AppFileId))
                            {
                                invoiceElementAppFile.IsSelected = true;
                                invoiceElementAppFile.IsMerged = invoiceAppFile.IsMerged;
                            }
                        }
                        if (InvoiceGeneralAppFiles != null)
                        {
                            foreach (var invoiceGeneralAppFile in InvoiceGeneralAppFiles.Where(o => o.Id == invoiceAppFile.AppFileId))
                            {
                                invoiceGeneralAppFile.IsSelected = true;
                                invoiceGeneralAppFile.IsMerged = invoiceAppFile.IsMerged;
                            }
                        }
                    }
                }
            }
            else if (InvoiceGeneralAppFiles != null)
            {
                foreach (var invoiceGeneralAppFile in InvoiceGeneralAppFiles)
                {
                    if (invoiceGeneralAppFile.IsInvoiceDefault)
                    {
                        invoiceGeneralAppFile.IsSelected = true;
                    }
                }
            }
            //Refresh specific manifestations
            InitInvoiceSpecificFiles();
            //Update Original values
            ItemToEdit?.ResetChanges();
            //Refresh commands
            RefreshAllCommands();
            //Send result
            OnPropertyChanged(nameof(IsRibListVisible));
            //Reset main view texts
            OnPropertyChanged(nameof(ViewTitle));
            OnPropertyChanged(nameof(ViewSubtitle));
            //Other
            return ItemToEdit;
        }
        /// <summary>
        /// Rebuilt on every refresh from the current id and state, and null for an unsaved invoice.
        /// The refresh command is executed but not awaited.
        /// </summary>
        private void InitInvoiceSpecificFiles()
        {
            InvoiceSpecificFilesVM = ItemToEdit?.Id != null ? new InvoiceSpecificAppFilesViewModel(ItemToEdit.Id.Value, ItemToEdit.State) : null;
            InvoiceSpecificFilesVM?.RefreshCommand?.Execute(null);
        }
        /// <summary>
        /// Rebuilds the file collections on ItemToEdit from the view lists. Specific files are
        /// copied with their flags whether or not they are selected; article and general files are
        /// added to InvoiceAppFiles only when selected.
        /// </summary>
        private void PrepareItemToEditForSave()
        {
            //Here we have to save only ids for each file
            if (ItemToEdit != null)
            {
                ItemToEdit.InvoiceSpecificAppFiles = new ObservableCollection<BInvoiceSpecificAppFileToEdit>();
                ItemToEdit.InvoiceSpecificAppFiles = new ObservableCollection<BInvoiceSpecificAppFileToEdit>();
                // Without a specific-files view model, the invoice is sent with an empty specific
                // list.
                if (InvoiceSpecificFilesVM != null && InvoiceSpecificFilesVM.Items != null)
                {
                    foreach (var file in InvoiceSpecificFilesVM.Items)
                    {
                        ItemToEdit.InvoiceSpecificAppFiles.Add(new BInvoiceSpecificAppFileToEdit { Id = file.Id, IsSelected = file.IsSelected, IsMerged = file.IsMerged });
                    }
                }
                // Article and general files share InvoiceAppFiles and are told apart only by
                // AppFileId.
                ItemToEdit.InvoiceAppFiles = new ObservableCollection<BInvoiceAppFileToEdit>();
                if (InvoiceElementAppFiles != null)
                {
                    foreach (var file in InvoiceElementAppFiles.Where(o => o.IsSelected))
                    {
                        ItemToEdit.InvoiceAppFiles.Add(new BInvoiceAppFileToEdit() { AppFileId = file.Id, IsMerged = file.IsMerged });
                    }
                }
                if (InvoiceGeneralAppFiles != null)
                {
                    foreach (var file in InvoiceGeneralAppFiles.Where(o => o.IsSelected))
                    {
                        ItemToEdit.InvoiceAppFiles.Add(new BInvoiceAppFileToEdit() { AppFileId = file.Id, IsMerged = file.IsMerged });
                    }
                }
            }
        }
        /// <summary>
        /// Saves through the server. On success, other lists are asked to reload. The returned id
        /// is stored whenever present, whether or not the response has errors, and that id also
        /// ends duplicate and credit-conversion mode.
        /// </summary>
        protected override async Task<BaseSaveResponse?> SaveCoreAsync()
        {
            if (ItemToEdit != null)
            {
                PrepareItemToEditForSave();
                var response = await _serviceManager.InvoiceSaveAsync(ItemToEdit);
                if (response != null)
                {
                    if (!response.HasErrors)
                    {
                        Messenger_SendMessage(new RequestRefreshQuotations());
                        Messenger_SendMessage(new RequestRefreshInvoices());
                        Messenger_SendMessage(new RequestRefreshRegulations());
                    }
                    if (response.SavedItemId != null)
                    {
                        ItemToEdit.Id = response.SavedItemId;
                        _openForDuplicate = false;
                        _duplicateToAvoir = false;
                    }
                }
                // The response is returned to the base class even when it carries errors.
                return response;
            }
            return null;
        }

        #endregion
        #region Méthodes Commandes

        #region Commandes pour Chargement des données


        /// <summary>
        /// Only active VAT rates are offered for new lines.
        /// </summary>
        private async Task RefreshVATRatesAsync()
        {
            var vATRatesResult = await _serviceManager.VATRatesSearchAsync(isActive: true); //Use await because previous method is not able to manage error side of response
            if (vATRatesResult != null && vATRatesResult.Items != null)
            {
                VatRates = new ObservableCollection<VATRateToList>(vATRatesResult.Items);
            }
        }

        /// <summary>
        /// Only active payment modes are loaded.
        /// </summary>
        private async Task RefreshPaymentModesAsync()
        {
            var paymentModesResult = await _serviceManager.PaymentModesSearchAsync(isActive: true); //Use await because previous method is not able to manage error side of response
            if (paymentModesResult != null && paymentModesResult.Items != null)
            {
                PaymentModes = new ObservableCollection<PaymentModeToList>(paymentModesResult.Items);
            }
        }

        private async Task RefreshUsersAsync()
        {
            var usersResult = await _serviceManager.UserSearchAsync(); //Use await because previous method is not able to manage error side of response
            if (usersResult != null && usersResult.Items != null)
            {
                Users = new ObservableCollection<UserToList>(usersResult.Items);
            }
        }

        /// <summary>
        /// Loads the RIBs with an empty pagination request.
        /// </summary>
        private async Task RefreshRibsAsync()
        {
            var ribsResult = await _serviceManager.RIBsSearchAsync(null, null, null, PaginationRequest.Empty); //Use await because previous method is not able to manage error side of response
            if (ribsResult != null && ribsResult.Items != null)
            {
                Ribs = new ObservableCollection<RIBToList>(ribsResult.Items);
            }
        }

        #endregion
        #region Selection de clients

        /// <summary>
        /// After creation, the customer is fetched again as a list item, because
        /// SelectCustomersAsync works with CustomerToList. Exactly one match is required, otherwise
        /// nothing is selected.
        /// </summary>
        private async Task CreateCustomerAsync(SelectCustomersType customerType)
        {
            var vm = new CustomerEditViewModel();
            var result = await this.ShowAsWindowDialogAsync<CustomerEditView, BCustomerToEdit>(vm);
            if (result != null && result is BCustomerToEdit customer && customer.Id != null)
            {
                var customerResult = await _serviceManager.CustomerSearchAsync(null, null, new int[] { customer.Id.Value }, null, PaginationRequest.Empty); //Use await because previous method is not able to manage error side of response
                if (customerResult != null && customerResult.Items != null && customerResult.Items.Count() == 1)
                {
                    var customerSelected = customerResult.Items.First();
                    await SelectCustomersAsync(customerType, customerSelected);
                }
            }
        }

        /// <summary>
        /// With no customer given, opens the picker and accepts a single chosen customer. A
        /// cancelled or empty choice leaves selectedCustomer null, so the address step does
        /// nothing.
        /// </summary>
        private async Task SelectCustomersAsync(SelectCustomersType selectCustomersType, CustomerToList? selectedCustomer = null)
        {
            if (ItemToEdit != null)
            {
                //Set label title
                var title = selectCustomersType switch
                {
                    SelectCustomersType.Contractor => "commandeur",
                    SelectCustomersType.Billing => "facturation",
                    _ => string.Empty
                };
                //Get customer
                if (selectedCustomer == null)
                {
                    var result = await ViewModelBase.ShowAsDialogAsync<CustomerSelectView>(new CustomerSelectViewModel());
                    if (result != null && result is List<object> dtoList && dtoList.Count == 1 && dtoList[0] is CustomerToList)
                    {
                        selectedCustomer = dtoList[0] as CustomerToList;
                    }
                }

                //Select address for customer
                await SelectAddressForCustomerAsync(selectCustomersType, selectedCustomer);
            }
        }

        /// <summary>
        /// Picks an address: the only one, or the one uniquely flagged as default (contractor) or
        /// billing (billing), or else asks through a dialog. It then writes the customer and
        /// address to the chosen side and fills the other side when it is completely empty.
        /// </summary>
        private async Task SelectAddressForCustomerAsync(SelectCustomersType selectCustomersType, CustomerToList? selectedCustomer)
        {
            if (!_isSelectingAddress && ItemToEdit != null && selectedCustomer != null)
            {
                // Setting the customer properties below raises OnItemToEditPropertyChanged; the
                // flag keeps that handler from starting another selection.
                _isSelectingAddress = true;
                //Search for addresses foundedCustomer
                AddressToList? selectedAddress = null;
                var adressesResult = await _serviceManager.AddressesSearchAsync(customerId: selectedCustomer.Id); //Use await because previous method is not able to manage error side of response
                if (adressesResult != null && adressesResult.Items != null && adressesResult.Items.Any())
                {
                    if (adressesResult.Items.Count() == 1)
                    {
                        selectedAddress = adressesResult.Items.First();
                    }
                    else
                    {
                        if (selectCustomersType == SelectCustomersType.Contractor && adressesResult.Items.Count(o => o.IsCustomerDefault) == 1)
                        {
                            selectedAddress = adressesResult.Items.FirstOrDefault(o => o.IsCustomerDefault);
                        }
                        else if (selectCustomersType == SelectCustomersType.Billing && adressesResult.Items.Count(o => o.IsCustomerBilling) == 1)
                        {
                            selectedAddress = adressesResult.Items.FirstOrDefault(o => o.IsCustomerBilling);
                        }
                        else
                        {
                            var dialogResult = await ViewModelBase.ShowAsDialogAsync<AddressSelectView>(new AddressSelectViewModel(selectedCustomer.Id, adressesResult.Items));
                            if (dialogResult != null && dialogResult is List<object> dtoList && dtoList.Count == 1 && dtoList[0] is AddressToList)
                            {
                                selectedAddress = dtoList[0] as AddressToList;
                            }
                        }
                    }
                }
                switch (selectCustomersType)
                {
                    case SelectCustomersType.Contractor:
                        // A new customer or address clears the header, so SetCustomerInfos
                        // rebuilds it; choosing the same pair again keeps the existing header.
                        bool isDifferent = selectedCustomer.Id != (ItemToEdit.Customer_Contractor?.Id ?? -1) || selectedAddress?.Id != (ItemToEdit.Address_Contractor?.Id ?? -1);
                        ItemToEdit.Customer_Contractor = selectedCustomer;
                        ItemToEdit.Address_Contractor = selectedAddress;
                        if (isDifferent)
                        {
                            ItemToEdit.Entete_Contractor = null;
                            ItemToEdit.SetCustomerInfos(true);
                        }
                        // Billing is filled only when both its customer and its address are empty.
                        // Its address prefers the single billing-flagged address and may open a
                        // second dialog.
                        if (ItemToEdit.Customer_Billing == null && ItemToEdit.Address_Billing == null)
                        {
                            ItemToEdit.Customer_Billing = selectedCustomer;
                            AddressToList? billingAddress = null;
                            if (adressesResult != null && adressesResult.Items != null)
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
                                    var addressResult = await ViewModelBase.ShowAsDialogAsync<AddressSelectView>(new AddressSelectViewModel(selectedCustomer.Id, adressesResult.Items));
                                    if (addressResult != null && addressResult is List<object> dtoList && dtoList.Count == 1 && dtoList[0] is AddressToList)
                                    {
                                        billingAddress = dtoList[0] as AddressToList;
                                    }
                                }
                            }
                            ItemToEdit.Address_Billing = billingAddress;
                            ItemToEdit.SetCustomerInfos(false, true);
                        }
                        break;
                    case SelectCustomersType.Billing:
                        isDifferent = selectedCustomer.Id != (ItemToEdit.Customer_Billing?.Id ?? -1) || selectedAddress?.Id != (ItemToEdit.Address_Billing?.Id ?? -1);
                        ItemToEdit.Customer_Billing = selectedCustomer;
                        ItemToEdit.Address_Billing = selectedAddress;
                        if (isDifferent)
                        {
                            ItemToEdit.Entete_Billing = null;
                            ItemToEdit.SetCustomerInfos(forceBilling: true);
                        }
                        // Contractor is filled only when both its customer and its address are
                        // empty. Its address prefers the single default-flagged address and may
                        // open a second dialog.
                        if (ItemToEdit.Customer_Contractor == null && ItemToEdit.Address_Contractor == null)
                        {
                            ItemToEdit.Customer_Contractor = selectedCustomer;
                            AddressToList? contractorAddress = null;
                            if (adressesResult != null && adressesResult.Items != null)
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
                                    var addressResult = await ViewModelBase.ShowAsDialogAsync<AddressSelectView>(new AddressSelectViewModel(selectedCustomer.Id, adressesResult.Items));
                                    if (addressResult != null && addressResult is List<object> dtoList && dtoList.Count == 1 && dtoList[0] is AddressToList)
                                    {
                                        contractorAddress = dtoList[0] as AddressToList;
                                    }
                                }
                            }
                            ItemToEdit.Address_Contractor = contractorAddress;
                            ItemToEdit.SetCustomerInfos(true, false);
                        }
                        break;
                }
                // The guard is released only after both sides are written.
                RefreshCustomersCommands();
                _isSelectingAddress = false;
            }
        }

        #endregion

        #region Generate

        /// <summary>
        /// Generation only needs an invoice to send.
        /// </summary>
        private bool CanGenerate()
        {
            return ItemToEdit != null;
        }

        #endregion
        #region Preview

        private bool CanPreview()
        {
            return ItemToEdit != null;
        }

        #endregion Preview
        #region Actualised Invoice

        private bool CanActualisedInvoice()
        {
            return ItemToEdit != null;
        }

        #endregion
        #region Quotation fee generation

        /// <summary>
        /// Builds the name from the invoice number, then the contractor's name (or the billing
        /// customer's when there is no contractor), then a preview suffix. Example: number F-12,
        /// contractor X and preview true give "Facture N° F-12-X-Prévisualisation".
        /// </summary>
        private string CreateInvoicepPdfFileName(bool isPreview, string invoiceNumber)
        {
            var result = $"Facture";
            if (!string.IsNullOrEmpty(invoiceNumber))
            {
                result += $" N° {invoiceNumber}";
            }
            if (ItemToEdit?.Customer_Contractor != null)
            {
                result += $"-{ItemToEdit.Customer_Contractor?.DisplayedName}";
            }
            else if (ItemToEdit?.Customer_Billing != null)
            {
                result += $"-{ItemToEdit.Customer_Billing?.DisplayedName}";
            }
            if (isPreview)
            {
                result += $"-Prévisualisation";
            }
            return result;
        }

        #endregion

        #region RemoveLines

        /// <summary>
        /// Removes one line and returns the index to select next: the removed line's position,
        /// clamped to the new last index. It returns null when the list ends up empty, and -1 when
        /// the line was not in the list, which the caller's &gt;= 0 check ignores.
        /// </summary>
        private System.Nullable<int> RemoveLine(BInvoiceLineToEdit line)
        {
            if (ItemToEdit != null && ItemToEdit.InvoiceLines != null && line != null)
            {
                var newIndexToSelect = ItemToEdit.InvoiceLines.IndexOf(line);
                ItemToEdit.InvoiceLines.Remove(line);
                if (ItemToEdit.InvoiceLines.Any())
                {
                    while (newIndexToSelect >= ItemToEdit.InvoiceLines.Count)
                        newIndexToSelect--;
                    return newIndexToSelect;
                }
            }
            return null;
        }

        #endregion
        #region Documents lines items

        /// <summary>
        /// Setting the same item again is skipped, so SetDocumentLineItem does not run without
        /// need.
        /// </summary>
        private void SetLineItem(BInvoiceLineToEdit line, DocumentLineItemToList lineItem)
        {
            if (lineItem != line.SelectedDocumentLineItem)
            {
                line.SetDocumentLineItem(lineItem);
            }
        }

        #endregion
        #region Manifestations

        /// <summary>
        /// Recipients come only from the billing customer, passed to the imported helper overload.
        /// Without an invoice, an empty list is returned.
        /// </summary>
        private async Task<List<EmailInfo>> SelectEmailAddressesAsync()
        {
            if (ItemToEdit != null)
            {
                return await SelectEmailAddressesAsync(new List<CustomerToList?>() { ItemToEdit.Customer_Billing });
            }
            return new List<EmailInfo>();
        }

        #endregion

        #endregion

        /// <summary>
        /// Tells which customer side, contractor or billing, a selection writes to.
        /// </summary>
        private enum SelectCustomersType
        {
            Contractor,
            Billing,
        }
    }
}
