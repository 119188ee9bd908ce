/*
 * Shows the application's users as a paged, sortable list, loaded through the service manager's
 * user search with the current filter and pagination. Loading the view runs the refresh command.
 * Adding opens the user edit window with no ID, and editing opens it with the chosen user's ID.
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
    /// ViewModel for UsersView
    /// </summary>
    [SystemViewModel]
    public class UsersViewModel : ListViewModelBase<UserToList>
    {

        public override string ViewTitle => "Utilisateurs de l'application";
        public override Geometry ViewGeometry => FindGeometry("AccountCogOutline");

        public override IReadOnlyList<SortMemberValue> SortMembers => new[]
            {
                new SortMemberValue(nameof(UserToList.FirstName), "Prénom"),
                new SortMemberValue(nameof(UserToList.LastName), "Nom de famille"),
                new SortMemberValue(nameof(UserToList.Email), "Email"),
            };

        public UsersViewModel()
        {
        }

        /// <summary>
        /// Loading the view runs the refresh command, so the list is filled without any user
        /// action.
        /// </summary>
        protected override async Task OnLoadedAsync()
        {
            await RefreshCommand.ExecuteAsync(null);
        }

        protected override async Task AddAsync()
        {
            // Built without an ID, so the edit view model starts on a new user.
            var viewmodel = new UserEditViewModel();
            await this.ShowAsWindowAsync<UserEditView>(viewmodel);
        }

        protected override Task DeleteAsync(UserToList obj)
        {
            return Task.CompletedTask;
        }

        protected override async Task EditAsync(UserToList obj)
        {
            // When the command is run without an argument, such as from a toolbar button, the
            // current selection is used instead. If both are null, no window opens.
            obj ??= SelectedItem;
            if (obj is not null)
            {
                UserEditViewModel viewmodel = new UserEditViewModel(obj.Id);
                await this.ShowAsWindowAsync<UserEditView>(viewmodel);
            }
        }

        protected async override Task<object> RefreshCoreAsync()
        {
            // Refresh has nothing of its own to load and returns null; rows come from
            // SearchCoreAsync.
            return await Task.FromResult((object)null);
        }

        public async override Task<BaseSearchResponse<UserToList>> SearchCoreAsync()
        {
            // The service response is returned unchanged, so paging and sorting are entirely the
            // server's.
            return await _serviceManager.UserSearchAsync(
                filter: Filter,
                pagination: GetPaginationRequest());
        }

        protected override void OnSelectionChanged()
        {
        }
    }
}
