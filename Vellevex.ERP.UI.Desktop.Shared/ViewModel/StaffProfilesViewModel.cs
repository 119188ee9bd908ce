/*
 * Lists staff profiles with a text filter, sorting by name and paging, and opens the profile edit
 * dialog to create or change one. Loading runs SearchCommand, which ends in SearchCoreAsync. Add
 * opens an empty editor, and Edit opens it on the row passed in or on the current selection. No
 * delete action is overridden here.
 */
using Microsoft.Office.Interop.Excel;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Managers;
using DataTable = System.Data.DataTable;
using System.Collections.Generic;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using System.Threading.Tasks;
using System;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public class StaffProfilesViewModel : ListViewModelBase<StaffProfileToList>
    {
        public override string ViewTitle => "Liste des profils";
        public override System.Windows.Media.Geometry ViewGeometry => ViewModelBase.FindGeometry("TargetAccount");
        public override IReadOnlyList<SortMemberValue> SortMembers => new[]
        {
            new SortMemberValue(nameof(StaffProfileToList.Name),"Intitulé"),
        };
        public StaffProfilesViewModel()
        {
        }
        protected override async Task OnLoadedAsync()
        {
            await SearchCommand.ExecuteAsync(null);
        }
        public override async Task<BaseSearchResponse<StaffProfileToList>> SearchCoreAsync()
        {
            // Passes the text filter and paging. The second argument is the active flag, which the
            // cost editor names isActive, and null leaves it unset; the third is also null.
            var response = await _serviceManager.StaffProfileSearchAsync(Filter, null, null, GetPaginationRequest());
            return response;
        }
        protected override async Task AddAsync()
        {
            var viewModel = new StaffProfileEditViewModel();
            await this.ShowAsWindowAsync<StaffProfileEditView>(viewModel);
        }
        protected override async Task EditAsync(StaffProfileToList obj)
        {
            // The argument takes precedence over the selection; only the Id reaches the editor,
            // which fetches the rest.
            if ((obj ?? SelectedItem) != null)
            {
                var viewModel = new StaffProfileEditViewModel((obj ?? SelectedItem).Id);
                await this.ShowAsWindowAsync<StaffProfileEditView>(viewModel);
            }
        }
        /// <summary>
        /// No extra data to reload; the list comes from SearchCoreAsync.
        /// </summary>
        protected async override Task<object> RefreshCoreAsync()
        {
            return await Task.FromResult<object>(null);
        }
        protected override void OnSelectionChanged()
        {
        }
    }
}
