/*
 * Lists VAT rates in a paged view that can be sorted by rate or accounting code, with a filter
 * that can hide inactive rates. Loading the view runs the refresh command. Each search passes the
 * filter, the active-state choice and the pagination to the service manager. Add and edit open the
 * VAT rate edit window, with no ID for a new rate and with the rate's ID for an existing one.
 * Delete and selection-change handling do nothing here.
 */
using HandyControl.Data;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows.Media;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.Helper;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Managers;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    /// <summary>
    /// ViewModel for VATRatesView
    /// </summary>
    [SystemViewModel]
    public class VATRatesViewModel : ListViewModelBase<VATRateToList>
    {
        public override string ViewTitle => "Taux de TVA";
        public override Geometry ViewGeometry => FindGeometry("FilePercent");

        public override IReadOnlyList<SortMemberValue> SortMembers => new[]
        {
            new SortMemberValue(nameof(VATRateToList.Rate), "Taux"),
            new SortMemberValue(nameof(VATRateToList.AccountingCode), "Code comptable"),
        };

        #region Filtres
        /// <summary>
        /// Starts true, so inactive rates are shown until the user turns the filter off.
        /// </summary>
        private bool _filterDisplayInactive = true;
        public bool FilterDisplayInactive { get => _filterDisplayInactive; set => SetProperty(ref _filterDisplayInactive, value); }
        #endregion

        public VATRatesViewModel()
        {
        }

        protected override async Task OnLoadedAsync()
        {
            // Loading the view runs the refresh command, so the list is filled right away.
            await RefreshCommand.ExecuteAsync(null);
        }

        protected override async Task AddAsync()
        {
            // With no ID, the edit window opens in creation mode.
            var viewmodel = new VATRateEditViewModel();
            await this.ShowAsWindowAsync<VATRateEditView>(viewmodel);
        }

        protected override Task DeleteAsync(VATRateToList obj)
        {
            return Task.CompletedTask;
        }

        protected override async Task EditAsync(VATRateToList obj)
        {
            // Uses the command argument first and falls back to the selected row. If neither gives
            // an ID, nothing opens.
            var id = obj?.Id ?? SelectedItem?.Id;
            if (id is not null)
            {
                VATRateEditViewModel viewmodel = new VATRateEditViewModel(id.Value);
                await this.ShowAsWindowAsync<VATRateEditView>(viewmodel);
            }
        }

        protected async override Task<object> RefreshCoreAsync()
        {
            // Returns null because refresh has no separate data here; rows come from
            // SearchCoreAsync.
            return await Task.FromResult((object)null);
        }

        public async override Task<BaseSearchResponse<VATRateToList>> SearchCoreAsync()
        {
            return await _serviceManager.VATRatesSearchAsync(
                filter: Filter,
                filterIsActive: FilterDisplayInactive ? null : true,
                pagination: GetPaginationRequest());
        }

        protected override void OnSelectionChanged()
        {
        }
    }
}
