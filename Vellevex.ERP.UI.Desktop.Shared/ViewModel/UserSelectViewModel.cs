/*
 * Lets the user pick one or several users from a paged, sortable search list, hiding users whose
 * IDs the caller already holds. When the dialog loads it runs the refresh command. Each search
 * asks the service manager for a page of users using the current filter and pagination, then
 * removes the excluded IDs before returning the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using HandyControl.Data;
using HandyControl.Tools.Extension;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.Helper;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Managers;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    [SystemViewModel]
    internal class UserSelectViewModel : ListSelectDialogViewModelBase<UserToList>, IDialogResultable<object>
    {
        public override IReadOnlyList<SortMemberValue> SortMembers => new[]
            {
                new SortMemberValue(nameof(UserToList.FirstName), "Prénom"),
                new SortMemberValue(nameof(UserToList.LastName), "Nom de famille"),
                new SortMemberValue(nameof(UserToList.Email), "Email"),
            };

        public IEnumerable<int> AlreadySelectedUsers { get; set; }

        /// <summary>
        /// The caller passes the IDs to hide and whether more than one user may be picked;
        /// multi-select is on unless told otherwise.
        /// </summary>
        public UserSelectViewModel(IEnumerable<int> alreadySelectedUsers, bool allowMultiSelect = true) : base(allowMultiSelect, true)
        {
            AlreadySelectedUsers = alreadySelectedUsers;
        }

        protected override async Task OnLoadedAsync()
        {
            await RefreshCommand.ExecuteAsync(null);
        }

        protected override async Task<object> RefreshCoreAsync()
        {
            // No extra data is loaded on refresh; the list itself comes from the search.
            return await Task.FromResult((object)null);
        }

        public async override Task<BaseSearchResponse<UserToList>> SearchCoreAsync()
        {
            var response = await _serviceManager.UserSearchAsync(
                filter: Filter,
                pagination: GetPaginationRequest());

            // Filtering runs only when there is a response with items and a non-empty exclusion
            // list. It is applied after the server has paged the results, so a page can hold fewer
            // rows than the page size: excluding {3, 7} from a page with IDs 1, 3, 5 leaves 1 and
            // 5. The Where is deferred, so the exclusion list is read again each time Items is
            // enumerated.
            if (response is not null && response.Items is not null && AlreadySelectedUsers != null && AlreadySelectedUsers.Any())
                response.Items = response.Items.Where(o => !AlreadySelectedUsers.Any(id => id == o.Id));

            return response;
        }
    }
}
