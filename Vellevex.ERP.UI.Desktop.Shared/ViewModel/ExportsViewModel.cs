/*
 * Lists accounting exports filtered by free text and a date range, and when one export is selected
 * it loads that export's invoices to show signed totals. Any property change whose name contains
 * "Filter" or "IsState" also triggers a filter change, so the date properties re-run the filtering
 * when they are set. Adding opens a dialog to pick invoices and sends their ids to the export
 * service, then refreshes the list. Exporting documents downloads each invoice's original file and
 * writes the export's CSV content into a folder the user chooses, then opens that folder.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Media;
using CommunityToolkit.Mvvm.Input;
using Vellevex.ERP.Model.Service.Document;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.Extensions;
using Vellevex.ERP.Model.Tools;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Transactions;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public partial class ExportsViewModel : ListViewModelBase<
                                            ExportToList,
                                            ExportsViewModelFilters>
    {
        /// <summary>
        /// Invoices of the selected export, reloaded on each selection change and null when nothing
        /// is selected.
        /// </summary>
        List<InvoiceToList> selectedItemInvoices;

        #region Properties

        public override string ViewTitle => "Exports en comptabilité";
        public override Geometry ViewGeometry => FindGeometry("FileExport");

        public override IReadOnlyList<SortMemberValue> SortMembers =>
        [
            new("ExportDate", "Date d'export")
        ];

        /// <summary>
        /// Credit notes count negatively, so an invoice of 100 HT and a credit of 30 HT total 70;
        /// with no invoice list the total is null, and with an empty list it is 0.
        /// </summary>
        public override decimal? ItemsTotal2 => SelectedItemInvoices?.Sum(o => o.IsCredit ? -o.TotalHT : o.TotalHT);

        public override decimal? ItemsTotal3 => SelectedItemInvoices?.Sum(o => o.IsCredit ? -o.TotalVAT : o.TotalVAT);

        /// <summary>
        /// Unlike the two totals above, this one is not an override, and it is raised by hand in
        /// OnSelectionChanged along with them.
        /// </summary>
        public decimal? ItemsTotal4 => SelectedItemInvoices?.Sum(o => o.IsCredit ? -o.TotalTTC : o.TotalTTC);

        /// <summary>
        /// Kept in BaseFiltersModel; the notification name contains "Filter", so setting it also
        /// calls OnFilterChanged.
        /// </summary>
        public DateTime? Filter_DateStart
        {
            get => BaseFiltersModel.Filter_DateStart;
            set
            {
                BaseFiltersModel.Filter_DateStart = value;
                OnPropertyChanged();
            }
        }
        public DateTime? Filter_DateEnd
        {
            get => BaseFiltersModel.Filter_DateEnd;
            set
            {
                BaseFiltersModel.Filter_DateEnd = value;
                OnPropertyChanged();
            }
        }

        public List<InvoiceToList> SelectedItemInvoices
        {
            get => selectedItemInvoices; set => SetProperty(ref selectedItemInvoices, value);
        }

        #endregion


        #region Methods

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // A name such as "Filter_DateEnd" triggers OnFilterChanged before the base
            // notification is raised.
            if (!string.IsNullOrWhiteSpace(e.PropertyName))
            {
                if (e.PropertyName.Contains("Filter") || e.PropertyName.Contains("IsState"))
                    OnFilterChanged();
            }
            base.OnPropertyChanged(e);
        }

        protected async override void OnSelectionChanged()
        {
            if (SelectedItem != null)
            {
                // Passes the selected export's id with the other criteria left null, sorted by
                // invoice number ascending.
                InvoiceSearchResponse invoicesSearch = await _serviceManager.InvoiceSearchAsync(null, null, null, null, null, null, SelectedItem.Id,
                                                                                                new PaginationRequest
                                                                                                {
                                                                                                    SortColumn = nameof(InvoiceToList.InvoiceNumber),
                                                                                                    SortDirection = "ASC"
                                                                                                });
                // A null response or null Items leaves the list null, so the totals show null
                // rather than zero.
                SelectedItemInvoices = invoicesSearch?.Items?.ToList();
            }
            else
            { SelectedItemInvoices = null; }
            // The totals are computed from SelectedItemInvoices, so they must be raised again
            // after it is replaced.
            OnPropertyChanged(nameof(ItemsTotal2));
            OnPropertyChanged(nameof(ItemsTotal3));
            OnPropertyChanged(nameof(ItemsTotal4));

            // Both commands depend on the selection, for example CanExportDocuments checks
            // SelectedItem.
            DeleteCommand.NotifyCanExecuteChanged();
            ExportDocumentsCommand.NotifyCanExecuteChanged();
        }

        protected async override Task OnLoadedAsync()
        { await RefreshCommand.ExecuteAsync(null); }

        /// <summary>
        /// Task.Yield makes the method finish asynchronously; it loads nothing and returns null.
        /// </summary>
        protected async override Task<object> RefreshCoreAsync()
        {
            await Task.Yield();
            return null;
        }

        protected async override Task AddAsync()
        {
            object dialogAnswer = await ShowAsDialogAsync<InvoicesForExportSelectView>(new InvoicesForExportSelectViewModel());
            if (dialogAnswer != null)
            {
                // Only a non-empty List<object> answer leads to an export; any other answer does
                // nothing.
                if (dialogAnswer is List<object> selectedInvoices && selectedInvoices.Any())
                {
                    // Non-invoice entries are dropped, ids are ordered by invoice number and
                    // duplicates are removed, so picking F3, F1 and F1 again sends the ids of F1
                    // then F3.
                    List<int> selectedInvoiceIds = selectedInvoices.OfType<InvoiceToList>().OrderBy(o => o.InvoiceNumber).Select(o => o.Id).Distinct().ToList();
                    await _serviceManager.ExportInvoicesAsync(selectedInvoiceIds);
                    await RefreshAsync();
                }
            }
        }

        // Un export comptable ne se modifie pas : sa sélection affiche ses factures
        protected override bool CanEdit(ExportToList? obj) => false;

        protected override Task EditAsync(ExportToList? obj) => Task.CompletedTask;

        protected async override Task DeleteAsync(ExportToList obj)
        {
            // A null argument falls back to the selected export; only when neither exists are the
            // selected items deleted together.
            obj ??= SelectedItem;
            if (obj != null)
                await ConfirmDeletionAndActAsync($"l'export comptable du {obj.ExportDate?.ToShortDateString()}",
                                                 async () =>
                                                 {
                                                     await _serviceManager.ExportDeleteAsync(obj.Id);
                                                 });
            else if (SelectedItems?.Any() == true)
            {
                // The ids of the export entries in the multi-selection are deduplicated and
                // deleted in one call.
                int[] ids = SelectedItems.OfType<ExportToList>().Select(o => o.Id).Distinct().ToArray();
                await ConfirmDeletionAndActAsync($"les {SelectedItems.Count} exports comptables sélectionnés",
                                                 async () =>
                                                 {
                                                     await _serviceManager.ExportsDeleteAsync(ids);
                                                 });
            }

        }

        /// <summary>
        /// Sends the free-text filter, the date range and the current paging to the export search.
        /// </summary>
        public override async Task<BaseSearchResponse<ExportToList>> SearchCoreAsync() => await _serviceManager.ExportsSearchAsync(
                                                                            Filter,
                                                                            Filter_DateStart,
                                                                            Filter_DateEnd,
                                                                            GetPaginationRequest());

        private bool CanExportDocuments() => SelectedItem != null;

        [RelayCommand(CanExecute = nameof(CanExportDocuments))]
        private async Task ExportDocumentsAsync()
        {
            if (SelectedItem != null)
            {
                // The user is asked for a folder only when the export has at least one document.
                var response = await _serviceManager.ExportGetDocumenstFilesAsync(SelectedItem.Id);
                if (response?.Documents != null && response.Documents.Any())
                {
                    string? selectedPath = Extensions.WindowsExplorerExtensions.SelectFolderPath();
                    if (selectedPath != null)
                    {
                        foreach (var doc in response.Documents)
                        {
                            // Documents without an original file id are skipped, and each
                            // downloaded file is named after its invoice number.
                            if (doc.OriginalAppFileId.HasValue)
                                await _serviceManager.AppFileDownloadAsync(doc.OriginalAppFileId.Value, doc.InvoiceNumber, selectedPath, doc.Extension, true);
                        }
                        if (SelectedItem.ExportContent != null)
                        {
                            StringBuilder sb = new StringBuilder(SelectedItem.ExportContent);
                            string path = Path.Combine(selectedPath, $"{SelectedItem.ExportFileName}.csv");
                            int i = 0;
                            // Existing files are not overwritten: if "X.csv" and "X-1.csv" already
                            // exist, the loop settles on "X-2.csv".
                            while (File.Exists(path))
                            { i = i + 1; path = Path.Combine(selectedPath, $"{SelectedItem.ExportFileName}-{i}.csv"); }
                            // Encoding.UTF8 writes a byte order mark at the start of the file.
                            await File.WriteAllTextAsync(path, sb.ToString(), Encoding.UTF8);
                        }

                        // Shell execution on a folder path opens it in the system file browser.
                        Process.Start(new ProcessStartInfo(selectedPath) { UseShellExecute = true });
                    }
                }
            }
        }

        #endregion

    }
}
