/*
 * Lists manifestation types, sortable by label, and opens an editor window to add or edit one. The
 * search sends the text filter, the active-state filter and the paging request to the service.
 * Add, edit and delete act on the given row or, when none is given, on the selected row. Deletion
 * first asks for confirmation.
 */
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using System.Windows.Media;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public class ManifestationTypesViewModel : ListViewModelBase<ManifestationTypeToList>
    {
        #region Properties

        public override string ViewTitle => "Types de manifestations";
        public override Geometry? ViewGeometry => FindGeometry("GeometryForTypeManifestation");
        /// <summary>
        /// Only one sort is offered: by label, shown as "Intitulé".
        /// </summary>
        public override IReadOnlyList<SortMemberValue>? SortMembers => new List<SortMemberValue> {
            new (nameof(ManifestationTypeToList.Intitule), "Intitulé"),
        };
        #endregion

        #region Constructor

        public ManifestationTypesViewModel(): base()
        {
            // Sets the inherited show-only-actives filter to false when the list is created.
            filterShowOnlyActives = false;
        }
        #endregion Constructor

        #region Action method(s)

        protected override async Task AddAsync()
        {
            // A new editor without an Id, which therefore edits a new type.
            var viewModel = new ManifestationTypeEditViewModel();
            await this.ShowAsWindowAsync<ManifestationTypeEditView>(viewModel, null, null);
        }

        protected override async Task DeleteAsync(ManifestationTypeToList? obj)
        {
            // Falls back to the selected row when no row is passed.
            obj ??= SelectedItem;
            // Unlike the rate lists, any non-null row can be deleted, with no check on its Id.
            if (obj is not null)
            {
                // The confirmation names the type by its label in quotes, and the service delete
                // runs only if the user confirms.
                await ConfirmDeletionAndActAsync("le type d'évènement \"" + obj.Intitule + "\"",
                    async () =>
                    {
                        await _serviceManager.ManifestationTypeDeleteAsync(obj.Id);
                    });
            }
        }

        protected override async Task EditAsync(ManifestationTypeToList? obj)
        {
            obj ??= SelectedItem;
            if (obj != null)
            {
                // The editor receives only the Id and fetches the full record when it refreshes.
                var viewModel = new ManifestationTypeEditViewModel(obj.Id);
                await this.ShowAsWindowAsync<ManifestationTypeEditView>(viewModel, null, null);
            }
        }

        protected override async Task<object?> RefreshCoreAsync()
        {
            // The refresh does nothing here, because the rows come from the search.
            return await Task.FromResult<object?>(null);
        }

        public async override Task<BaseSearchResponse<ManifestationTypeToList>?> SearchCoreAsync()
        {
            // The search is the only method that sends filters and paging to the service.
            return await _serviceManager.ManifestationTypesSearchAsync(Filter, FilterIsActive, GetPaginationRequest());
        }
        /// <summary>
        /// Selection changes need no extra handling in this list.
        /// </summary>
        protected override void OnSelectionChanged()
        {
        }
        #endregion Action method(s)
    }
}
