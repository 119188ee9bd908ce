/*
 * Lists the application's user groups. Searches pass Filter and the current pagination to
 * UserGroupSearchAsync, and rows can be sorted by Name. Adding and editing open UserGroupEditView
 * as a window, wait for it, and then run RefreshCommand so the list shows whatever was saved.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Media;
using CommunityToolkit.Mvvm.Input;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Service.Settings;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public class UserGroupsViewModel : ListViewModelBase<UserGroupToList>
    {
        #region Constructeur
        public UserGroupsViewModel()
        {

        }

        #endregion

        #region Propriétés

        public override Geometry ViewGeometry => FindGeometry("AccountGroup");

        public override string ViewTitle => "Groupes d'utilisateurs de l'application";

        public override IReadOnlyList<SortMemberValue> SortMembers => [
            new(nameof(UserGroupToList.Name),"Intitulé")];

        #endregion

        #region Méthodes ovrerridées

        protected override async Task OnLoadedAsync()
        {
            await RefreshCommand.ExecuteAsync(null);
        }

        /// <summary>
        /// A view model built without an id opens the form in creation mode. The refresh runs after
        /// the window's task completes, whether or not the group was saved.
        /// </summary>
        protected override async Task AddAsync()
        {
            var vm = new UserGroupEditViewModel();

            await ShowAsWindowAsync<UserGroupEditView>(vm);

            await RefreshCommand.ExecuteAsync(null);
        }

        protected override Task DeleteAsync(UserGroupToList obj)
        {
            throw new System.NotImplementedException();
        }

        protected override async Task EditAsync(UserGroupToList obj)
        {
            // A command fired without a row parameter falls back to SelectedItem. When both are
            // null, nothing opens.
            obj ??= SelectedItem;
            if (obj != null)
            {
                var vm = new UserGroupEditViewModel(obj.Id);

                await ShowAsWindowAsync<UserGroupEditView>(vm);

                await RefreshCommand.ExecuteAsync(null);
            }
        }

        protected override async Task<object> RefreshCoreAsync()
        {
            return await Task.FromResult<object>(null);
        }

        /// <summary>
        /// The results are returned unfiltered; unlike the picker, no groups are excluded.
        /// </summary>
        public override async Task<BaseSearchResponse<UserGroupToList>> SearchCoreAsync()
        {
            return await _serviceManager.UserGroupSearchAsync(Filter, null, GetPaginationRequest());
        }

        protected override void OnSelectionChanged()
        {

        }

        #endregion
    }
}
