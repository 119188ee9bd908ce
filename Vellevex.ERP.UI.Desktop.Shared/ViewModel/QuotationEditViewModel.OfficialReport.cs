/*
 * Generates the official quotation report through the service and stores the returned id and
 * number on the edited item. It then either builds an email message with the PDF and its
 * attachments, or lets the user choose a folder for them. When selected files are not merged into
 * the report, the PDF is written to a directory, those files are downloaded to the temp path and
 * moved next to it, and that whole directory becomes the attachment set or is moved to the chosen
 * folder. Otherwise only the PDF is handled. On success the quotation and invoice lists are told
 * to refresh; on service errors they are shown.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Service.Document;
using Vellevex.ERP.Model.Tools;
using Vellevex.ERP.UI.Desktop.Shared.Extensions;
using Vellevex.ERP.UI.Desktop.Shared.Messages;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Extensions;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public partial class QuotationEditViewModel : FormViewModelBase<BQuotationToEdit>
    {
        /// <summary>
        /// openEmail chooses between the mail message and the folder export. Nothing happens when
        /// ItemToEdit is null, and a null response shows no error.
        /// </summary>
        private async Task GenerateAndOpenOfficialReportAsync(bool openEmail)
        {
            if (this.ItemToEdit != null)
            {
                // The generation call receives ItemToEdit as it stands after this preparation
                // step, so the preparation has to finish first.
                await this.PrepareItemToEditForSaveAsync();
                var generateQuotationResponse = await this._serviceManager.QuotationGenerateAsync(this.ItemToEdit);
                if (generateQuotationResponse != null
                    && !generateQuotationResponse.HasErrors
                    && generateQuotationResponse.SavedItemId.HasValue)
                {
                    this.OpenForDuplicate = false;
                    // The id and the number are stored before the file name is built, because the
                    // name is derived from QuotationNumber.
                    this.ItemToEdit.Id = generateQuotationResponse.SavedItemId;
                    this.ItemToEdit.QuotationNumber = generateQuotationResponse.NewQuotationNumber;

                    var fileName = this.CreateQuotationpPdfFileName(false, this.ItemToEdit.QuotationNumber);

                    if (generateQuotationResponse.OriginalReportData != null)
                    {
                        // Takes AppFileId from quotation files that are not merged. For example,
                        // files with AppFileId 3 (not merged) and 4 (merged) give [3].
                        var quotationAppFileIds = this.ItemToEdit.QuotationAppFiles?.Where(o => !o.IsMerged && o.AppFileId.HasValue).Select(o => o.AppFileId.GetValueOrDefault(-1)).ToList();
                        if (quotationAppFileIds == null)
                        {
                            quotationAppFileIds = new List<int>();
                        }

                        // Selected, unmerged specific files add their own Id. If one has Id 9, the
                        // list becomes [3, 9].
                        quotationAppFileIds.AddRange(this.QuotationSpecificFilesVM?.Items?.Where(o => o.IsSelected && !o.IsMerged).Select(o => o.Id) ?? new List<int>());

                        if (quotationAppFileIds != null
                            && quotationAppFileIds.Any())
                        {
                            // The PDF is written first so that its directory can collect the extra
                            // files.
                            var pdfFilePath = CommonFileTools.CreateByteArrayAsPdfFile(fileName, generateQuotationResponse.OriginalReportData, false);
                            var dirPath = Path.GetDirectoryName(pdfFilePath);
                            if (!string.IsNullOrEmpty(dirPath))
                            {
                                // This pool supplies the name and extension for each id. Ids with
                                // no match in it are skipped without notice.
                                var quotationAppFilesToDownload = new List<QuotationAppFileToList>();

                                if (this.QuotationSpecificFilesVM != null
                                    && this.QuotationSpecificFilesVM.Items != null)
                                {
                                    quotationAppFilesToDownload.AddRange(this.QuotationSpecificFilesVM.Items);
                                }

                                if (this.QuotationElementAppFiles != null)
                                {
                                    quotationAppFilesToDownload.AddRange(this.QuotationElementAppFiles);
                                }

                                if (this.QuotationGeneralAppFiles != null)
                                {
                                    quotationAppFilesToDownload.AddRange(this.QuotationGeneralAppFiles);
                                }

                                var tempPath = Path.GetTempPath();
                                foreach (var quotationAppFileId in quotationAppFileIds)
                                {
                                    // Matching is on the pool entry's Id, and when ids repeat the
                                    // first entry wins.
                                    var quotationAppFile = quotationAppFilesToDownload.FirstOrDefault(o => o.Id == quotationAppFileId);
                                    if (quotationAppFile != null)
                                    {
                                        // Each file is downloaded into the temp path and then
                                        // moved into the PDF's directory.
                                        var downloadFileName = await this._serviceManager.AppFileDownloadAsync(quotationAppFileId, quotationAppFile.Name, tempPath, quotationAppFile.Extension, false);
                                        if (!string.IsNullOrEmpty(downloadFileName))
                                        {
                                            CommonFileTools.MoveFileOrDirectory(downloadFileName, dirPath);
                                        }
                                    }
                                }

                                if (openEmail)
                                {
                                    var attachmentsFilesPaths = new List<string>();

                                    // Every file in that directory is attached, the PDF included,
                                    // along with anything already there.
                                    var files = System.IO.Directory.GetFiles(dirPath);
                                    foreach (var file in files)
                                    {
                                        attachmentsFilesPaths.Add(file);
                                    }

                                    // Recipients are chosen only after all the files are in place.
                                    var emailInfos = await this.SelectEmailAddressesAsync();

                                    var htmlPath = MailHelper.CreateOutlookMailMessage(System.IO.Path.GetTempPath(), fileName, "", emailInfos, attachmentsFilesPaths);
                                    // The message file is opened with its shell-associated program
                                    // only if it was actually created.
                                    if (File.Exists(htmlPath))
                                    {
                                        Process.Start(new ProcessStartInfo(htmlPath) { UseShellExecute = true });
                                    }
                                    attachmentsFilesPaths = null;
                                }
                                else
                                {
                                    // The folder picker starts at the PDF's directory. If the user
                                    // cancels, the files stay where they are and nothing is
                                    // opened.
                                    var dir = WindowsExplorerExtensions.SelectFolderPath(dirPath);
                                    if (dir != null)
                                    {
                                        // The whole directory content is moved first, and only
                                        // then is the chosen folder opened in the shell.
                                        CommonFileTools.MoveDirectoryContent(dirPath, dir);
                                        Process.Start(new ProcessStartInfo(dir) { UseShellExecute = true });
                                    }
                                }
                                quotationAppFilesToDownload = null;
                                tempPath = null;
                            }
                            dirPath = null;
                        }
                        else
                        {
                            // With no extra files, only the PDF goes out, either as the single
                            // attachment or to a folder.
                            if (openEmail)
                            {
                                var filePath = CommonFileTools.CreateByteArrayAsPdfFile(fileName, generateQuotationResponse.OriginalReportData, false);
                                var attachmentsFilesPaths = new List<string>();
                                attachmentsFilesPaths.Add(filePath);

                                var emailInfos = await this.SelectEmailAddressesAsync();

                                var htmlPath = MailHelper.CreateOutlookMailMessage(System.IO.Path.GetTempPath(), fileName, "", emailInfos, attachmentsFilesPaths);
                                if (File.Exists(htmlPath))
                                {
                                    Process.Start(new ProcessStartInfo(htmlPath) { UseShellExecute = true });
                                }
                                attachmentsFilesPaths = null;
                            }
                            else
                            {
                                // This picker has no starting folder. Cancelling it leaves the
                                // report unsaved.
                                var dir = WindowsExplorerExtensions.SelectFolderPath();
                                if (dir != null)
                                {
                                    CommonFileTools.OpenByteArrayAsPdfFile(fileName, generateQuotationResponse.OriginalReportData, false, false, dir);
                                }
                            }
                        }
                    }

                    // The refresh messages and the reload run after any successful generation,
                    // even when no report data came back.
                    this.Messenger_SendMessage(new RequestRefreshQuotations());
                    this.Messenger_SendMessage(new RequestRefreshInvoices());
                    await this.RefreshCommand.ExecuteAsync(null);
                }
                else if (generateQuotationResponse != null
                    && generateQuotationResponse.HasErrors)
                {
                    // Service errors are added to the view model before the message is shown.
                    this.AddErrors(generateQuotationResponse.Errors);
                    await this.ShowErrorsAsync("Impossible de générer le devis!");
                }
            }
        }
    }
}
