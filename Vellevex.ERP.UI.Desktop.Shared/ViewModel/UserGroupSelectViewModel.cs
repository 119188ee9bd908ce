/*
 * Provides the group picker dialog opened from the user form. It keeps the ids of groups the user
 * already has, runs UserGroupSearchAsync with the current Filter and pagination, and removes those
 * ids from each returned page so a group cannot be added twice. Loading runs RefreshCommand, and
 * results can be sorted by Name, labelled "Intitulé".
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Service.Settings;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    internal class UserGroupSelectViewModel : ListSelectDialogViewModelBase<UserGroupToList>
    {
        #region Constructeur

        public UserGroupSelectViewModel(IEnumerable<int> alreadySelectedUserGroups) : base(true, true)
        {
            AlreadySelectedUserGroups = alreadySelectedUserGroups;
        }

        #endregion

        #region Propriétés

        public override IReadOnlyList<SortMemberValue> SortMembers => [
            new(nameof(UserGroupToList.Name),"Intitulé")];

        public IEnumerable<int> AlreadySelectedUserGroups { get; set; }

        #endregion

        #region Méthodes ovrerridées

        protected override async Task OnLoadedAsync()
        {
            await RefreshCommand.ExecuteAsync(null);
        }

        protected override Task AddAsync()
        {
            throw new System.NotImplementedException();
        }

        protected override Task DeleteAsync(UserGroupToList obj)
        {
            throw new System.NotImplementedException();
        }

        protected override Task EditAsync(UserGroupToList obj)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Returns no data; the actual rows come from SearchCoreAsync.
        /// </summary>
        protected override async Task<object> RefreshCoreAsync()
        {
            return await Task.FromResult<object>(null);
        }

        public override async Task<BaseSearchResponse<UserGroupToList>> SearchCoreAsync()
        {
            var response = await _serviceManager.UserGroupSearchAsync(Filter, null, GetPaginationRequest());

            // On supprime les groupes déjà sélectionnés.
            if (response != null && response.Items != null && AlreadySelectedUserGroups != null && AlreadySelectedUserGroups.Any())
            {
                // The filter runs after paging, so a page of 20 containing 3 assigned groups shows
                // 17 rows. Where is lazy, so the check runs against AlreadySelectedUserGroups as
                // it stands when Items is enumerated.
                response.Items = response.Items.Where(o => !AlreadySelectedUserGroups.Any(id => id == o.Id));
            }

            return response;
        }

        #endregion
    }
}
