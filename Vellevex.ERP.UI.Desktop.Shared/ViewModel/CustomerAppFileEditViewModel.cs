/*
 * Creates or edits a file attached to a customer. When built with a path, RefreshCoreAsync starts
 * a background thread that compresses the file into the temp directory and uploads it, and the
 * progress-bar properties follow that work. Meanwhile the item is built from the local file's
 * size, name and extension. When built with a file id, the stored record is loaded instead. Saving
 * registers the uploaded file to get an id when the item has none, and then saves the customer
 * file record.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using HandyControl.Tools.Extension;
using Vellevex.ERP.Model.File;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Service.Customer;
using Vellevex.ERP.UI.Desktop.Shared.Configuration;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    internal class CustomerAppFileEditViewModel : FormViewModelBase<BCustomerAppFileToEdit>
    {
        #region CustomerAppFileEditViewModel VARIABLES
        // represent the existing file identity to load related to given customer. Customer identity is on the left, file identity is on the right.
        public Tuple<int, int>? customerAppFileToLoad;

        // represent the new file itentity to upload related to given customer. Customer identity is on the left, file physical path is on the right.
        public Tuple<int, string>? newCustomerAppFile;

        // part of a BlobFileUpload representing an uploaded file to Azure Blob Storage.
        private BlobFileUpload? NewFileUpload;

        // part of CancellationToken.
        private CancellationToken NewFileUpload_CancelationToken;

        // part of Progress to report data to UI.
        private Progress<ProgressMessageBase>? NewFileUpload_Progress;

        #endregion

        #region PROGRESSBAR PROPERTIES

        /// <summary>
        /// The progress-bar properties are only changed from the upload thread through the
        /// dispatcher, so bindings see the changes on the UI thread.
        /// </summary>
        private bool _progressBarVisible;
        public bool ProgressBarVisible
        {
            get => _progressBarVisible;
            set => this.SetProperty(ref _progressBarVisible, value);
        }

        /// <summary>
        /// True while compression runs and before the first progress report arrives; after that
        /// each report sets it.
        /// </summary>
        private bool _progressBarIsIndeterminate;
        public bool ProgressBarIsIndeterminate
        {
            get => _progressBarIsIndeterminate;
            set => this.SetProperty(ref _progressBarIsIndeterminate, value);
        }

        private int _progressBarMinimum;
        public int ProgressBarMinimum
        {
            get => _progressBarMinimum;
            set => this.SetProperty(ref _progressBarMinimum, value);
        }

        private int _progressBarMaximum;
        public int ProgressBarMaximum
        {
            get => _progressBarMaximum;
            set => this.SetProperty(ref _progressBarMaximum, value);
        }

        /// <summary>
        /// The maximum and the value are copied straight from each progress report.
        /// </summary>
        private int _progressBarValue;
        public int ProgressBarValue
        {
            get => _progressBarValue;
            set => this.SetProperty(ref _progressBarValue, value);
        }

        #endregion



        /// <summary>
        /// Gets the title of the view.
        /// </summary>
        public override string ViewTitle
        {
            get
            {
                if (ItemToEdit?.Id != null)
                    return "Modification d'un fichier";
                else
                    return "Nouveau fichier";
            }
        }

        public override string ViewSubtitle
        {
            get
            {
                // Name and extension are joined with a dot; items without an Id show "Création".
                if (ItemToEdit?.Id != null)
                    return ItemToEdit?.Name + "." + ItemToEdit?.Extension;
                else return "Création";
            }
        }

        /// <summary>
        /// Gets the geometry of the view title icon.
        /// </summary>

        public override Geometry? ViewGeometry => FindGeometry("AlphaABoxOutline");

        /// <summary>
        /// Constructor for a new CustomerAppFile.
        /// </summary>
        /// <param name="customerId">Identity of customer.</param>
        /// <param name="newFilePath">new CustomerAppFile physical path. Path can be one file to associate or a directory containing files to associate.</param>
        public CustomerAppFileEditViewModel(int customerId, string newFilePath)
        {
            // The path is only stored here; nothing is read or uploaded until RefreshCoreAsync
            // runs.
            this.newCustomerAppFile = new(customerId, newFilePath);
        }

        /// <summary>
        /// Constructor for a CustomerAppFile to load.
        /// </summary>
        /// <param name="customerId">Identity of customer.</param>
        /// <param name="appFileId">existing appfile identity.</param>
        public CustomerAppFileEditViewModel(int customerId, int appFileId)
        {
            // The pair is only stored here; the record is fetched on the first refresh.
            this.customerAppFileToLoad = new(customerId, appFileId);
        }

        /// <summary>
        /// data refresh treatment.
        /// </summary>
        protected override async Task<Object?> RefreshCoreAsync()
        {
            if (newCustomerAppFile != null)
            {
                // The upload runs on its own thread so the form fills in at once; the path reaches
                // the thread as its object parameter.
                System.Threading.Thread thread = new System.Threading.Thread(UploadNewFileThread);
                thread.Start(newCustomerAppFile.Item2);
                // Built from the local file; for example, "C:\docs\report.pdf" gives Name "report"
                // and Extension ".pdf". Id stays null, so the item counts as new.
                this.ItemToEdit = new()
                {
                    Size = Fenvanex.Framework.Net.Tools.FileTools.GetSize(newCustomerAppFile.Item2),
                    CreatedDate = DateTime.Now,
                    Extension = Path.GetExtension(newCustomerAppFile.Item2),
                    Name = Path.GetFileNameWithoutExtension(newCustomerAppFile.Item2),
                    CustomerId = newCustomerAppFile.Item1
                };
                // Clearing the request means a later refresh neither restarts the upload nor
                // overwrites the user's edits.
                this.newCustomerAppFile = null;
            }
            else if (customerAppFileToLoad != null)
            {
                this.ItemToEdit = await this._serviceManager.GetCustomerAppFileForEditAsync(customerAppFileToLoad.Item1, customerAppFileToLoad.Item2);
                // Cleared after loading, so later refreshes keep the edited item instead of
                // reloading it.
                customerAppFileToLoad = null;
            }

            return null;
        }

        /// <summary>
        /// Upload a file.
        /// </summary>
        /// <param name="param">file name to upload.</param>
        private async void UploadNewFileThread(object param)
        {
            // A path that does not name an existing file ends here with no upload and no progress
            // bar.
            if (param is string filePath && File.Exists(filePath))
            {
                // Dispatcher.Invoke moves these property changes onto the UI thread; the
                // null-conditionals skip this when there is no running application.
                System.Windows.Application.Current?.Dispatcher?.Invoke(() =>
                {
                    this.ProgressBarVisible = true;
                    this.ProgressBarIsIndeterminate = true;
                });
                // The path is split into a directory and a single file name because the
                // compression call takes a source directory plus the names to pack from it.
                string fileName = Path.GetFileName(filePath);
                string directoryToSend = Path.GetDirectoryName(filePath);
                List<string> filNamesToUpload = new List<string>() { fileName };

                // Compression needs both a source directory and the configured temp directory as
                // its target.
                if (directoryToSend != null && AppSettings.TempDirectory != null)
                {
                    try
                    {
                        // The compressed result, not the original file, is what gets uploaded.
                        var compressedFileResult = await _serviceManager.CompressElementsAsync(directoryToSend, filNamesToUpload, AppSettings.TempDirectory);

                        this.NewFileUpload_CancelationToken = new();
                        this.NewFileUpload_Progress = new Progress<ProgressMessageBase>();
                        // The handler is attached before the upload starts, so no report is
                        // missed; it dispatches to the UI itself because this thread has no UI
                        // context.
                        this.NewFileUpload_Progress.ProgressChanged += NewFileUpload_Progress_ProgressChanged;
                        // NewFileUpload stays null if any step throws, which keeps SaveCoreAsync
                        // from registering a file.
                        this.NewFileUpload = await this._serviceManager.AppFileUploadAsync(compressedFileResult, NewFileUpload_CancelationToken, 0, NewFileUpload_Progress);
                    }
                    catch (Exception exc)
                    {
                        // Errors are logged and not rethrown, so the closing block below still
                        // hides the bar.
                        _logger.Error(exc);
                    }
                    System.Windows.Application.Current?.Dispatcher?.Invoke(() =>
                    {
                        // Asks the save command to re-evaluate whether it can run now that the
                        // upload has ended.
                        this.SaveCommand?.NotifyCanExecuteChanged();
                        this.ProgressBarVisible = false;
                    });
                }
            }
        }

        /// <summary>
        /// Runs for each report from the upload and copies its figures to the bound properties on
        /// the UI thread.
        /// </summary>
        private void NewFileUpload_Progress_ProgressChanged(object? sender, ProgressMessageBase e)
        {
            System.Windows.Application.Current?.Dispatcher?.Invoke(() =>
            {
                this.ProgressBarIsIndeterminate = e.IsIndeterminate;
                this.ProgressBarMaximum = e.Maximum;
                this.ProgressBarValue = e.Value;
            });
        }

        /// <summary>
        /// Asynchronous method to refresh data.
        /// </summary>
        protected override async Task OnLoadedAsync()
        {
            await this.RefreshCoreAsync();
        }


        /// <summary>
        /// Save data treatment.
        /// </summary>
        protected override async Task<BaseSaveResponse?> SaveCoreAsync()
        {
            // Cleared first, so a failed save leaves no earlier result behind.
            this.Result = null;
            // Name and extension are required because both are passed when the uploaded file is
            // registered.
            if (ItemToEdit != null && ItemToEdit.Name != null && ItemToEdit.Extension != null)
            {
                // Only a new item with a finished upload is registered; the returned id becomes
                // the item's Id.
                if (!ItemToEdit.Id.HasValue && NewFileUpload is not null)
                {
                    ItemToEdit.Id = await this._serviceManager.AppFileSaveAsync(NewFileUpload, ItemToEdit.Name, ItemToEdit.Extension);
                }
                // With no id, either because no upload finished or because registration returned
                // none, nothing is saved and null is returned.
                if (ItemToEdit.Id.HasValue)
                {
                    var result = await _serviceManager.SaveCustomerAppFileAsync(ItemToEdit);
                    // Result is set only on an error-free response; a response with errors is
                    // still returned to the caller.
                    if (result is not null && !result.HasErrors)
                    {
                        this.Result = result;
                    }
                    return result;
                }
            }
            return null;
        }
    }
}
