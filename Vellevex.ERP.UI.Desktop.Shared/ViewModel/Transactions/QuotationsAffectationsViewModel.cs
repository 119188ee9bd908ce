/*
 * Loads staff and completed quotations for a date window. RefreshCoreAsync first fills any missing
 * bound, then runs both loads at the same time. The quotation load keeps only entries whose
 * ManifestationDebut–ManifestationFin span overlaps the window. Each load replaces its whole
 * observable collection, which notifies bindings.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Staff;
using Vellevex.ERP.Model.Service.Document;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel.Transactions
{
    public partial class QuotationsAffectationsViewModel : ViewModelBase
    {
        [ObservableProperty]
        private DateTime? dateStart;

        [ObservableProperty]
        private DateTime? dateEnd;

        [ObservableProperty]
        private ObservableCollection<StaffToList> staffs;

        [ObservableProperty]
        private ObservableCollection<QuotationToList> quotations;

        protected override async Task<object> RefreshCoreAsync()
        {
            if (!DateStart.HasValue) DateStart = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            // Example: on 15 March, DateStart becomes 1 March and DateEnd becomes 30 September (1
            // March plus seven months, minus one day).
            if (!DateEnd.HasValue) DateEnd = DateStart.Value.AddMonths(7).AddDays(-1);

            Task t1 = RefreshStaffsAsync();
            Task t2 = RefreshQuotationsAsync();
            // Exceptions are swallowed; a failing load leaves its collection as it was while the
            // other still updates.
            try { await Task.WhenAll(t1, t2); } catch { }

            return Task.FromResult<Task>(Task.CompletedTask);
        }

        private async Task RefreshStaffsAsync()
        {
            StaffSearchResponse r = await _serviceManager.StaffSearchAsync(null, null, null, PaginationRequest.Empty);
            // A null response or null Items gives an empty collection, not null.
            Staffs = new(r?.Items ?? Array.Empty<StaffToList>());
        }

        private async Task RefreshQuotationsAsync()
        {
            if (!DateStart.HasValue || !DateEnd.HasValue) return;
            QuotationSearchResponse? r = await _serviceManager.QuotationSearchAsync(onlyDone: true);
            // The comparisons are strict, so a quotation ending exactly at DateStart or starting
            // exactly at DateEnd is left out.
            Quotations = new(r?.Items?.Where(q => q.ManifestationFin > DateStart && q.ManifestationDebut < DateEnd) ?? Enumerable.Empty<QuotationToList>());
        }
    }
}
