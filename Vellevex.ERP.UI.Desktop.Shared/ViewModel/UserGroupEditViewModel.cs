/*
 * Edits one user group using the same flow as the user form. The constructor builds a placeholder
 * holding the optional id, loading replaces it with the server copy when an id exists, and saving
 * sends the whole item to UserGroupSaveAsync. Members are added through a UserSelectView dialog
 * whose selection is appended to Users, and each row can remove its own user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using CommunityToolkit.Mvvm.Input;
using HandyControl.Tools.Extension;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    internal class UserGroupEditViewModel : FormViewModelBase<BUserGroupToEdit>
    {
        #region Constructeur

        /// <summary>
        /// A null id means a new group, which drives the title and subtitle texts.
        /// </summary>
        public UserGroupEditViewModel(int? userGroupId = null) : base()
        {
            ItemToEdit = new BUserGroupToEdit
            {
                Id = userGroupId
            };
        }

        #endregion

        #region Propriétés

        public override Geometry ViewGeometry => FindGeometry("AccountGroup");

        public override string ViewTitle => ItemToEdit?.Id == null ? "Nouveau groupe" : "Modification d'un groupe";

        /// <summary>
        /// When Name is null an existing group shows an empty subtitle, so the property never
        /// returns null for it.
        /// </summary>
        public override string ViewSubtitle => ItemToEdit?.Id == null ? "Création" : ItemToEdit.Name ?? "";

        #endregion

        #region Méthodes ovrerridées

        protected override async Task OnLoadedAsync()
        {
            await RefreshCoreAsync();
        }

        /// <summary>
        /// When the fetch returns null, the placeholder with only its Id is kept.
        /// </summary>
        protected override async Task<object> RefreshCoreAsync()
        {
            if (ItemToEdit != null)
            {
                if (ItemToEdit.Id != null)
                {
                    var item = await _serviceManager.UserGroupGetForEditAsync(ItemToEdit.Id);

                    if (item != null)
                    {
                        ItemToEdit = item;
                    }
                }
            }

            return null;
        }

        #endregion

        #region Commandes

        #region AddUserCommand

        private AsyncRelayCommand _addUserCommand;

        public AsyncRelayCommand AddUserCommand
            => _addUserCommand ?? (_addUserCommand = new AsyncRelayCommand(AddUser, CanAddUser));

        private bool CanAddUser()
        {
            return ItemToEdit != null;
        }

        /// <summary>
        /// The ids of current members are passed so that the picker can leave them out. A null
        /// Users list passes a null array.
        /// </summary>
        public async Task AddUser()
        {
            if (ItemToEdit != null)
            {
                var result = await ShowAsDialogAsync<UserSelectView>(new UserSelectViewModel(ItemToEdit?.Users?.Select(o => o.Id).ToArray(), true));

                // Dans le cas où l'utilisateur a cliqué sur "Valider", les utilisateurs sélectionnés sont retournés.
                if (ItemToEdit != null && result != null)
                {
                    // A validated dialog returns a collection of selected rows. A result that is
                    // not an ICollection<object> is ignored.
                    var users = result as ICollection<object>;

                    if (users != null)
                    {
                        if (ItemToEdit.Users == null)
                        {
                            ItemToEdit.Users = [];
                        }

                        // Only UserToList entries are appended, and Users is created first when it
                        // is null so AddRange has a target.
                        ItemToEdit.Users.AddRange(users.OfType<UserToList>());
                    }
                }
            }
        }

        #endregion

        #region RemoveUserCommand

        private RelayCommand<UserToList> removeUserCommand;

        public RelayCommand<UserToList> RemoveUserCommand
            => removeUserCommand ?? (removeUserCommand = new RelayCommand<UserToList>(RemoveUser, CanRemoveUser));

        /// <summary>
        /// The command is always enabled; RemoveUser itself skips null users, a missing list and
        /// users not in it.
        /// </summary>
        private bool CanRemoveUser(UserToList user)
        {
            return true;
        }

        public void RemoveUser(UserToList user)
        {
            if (ItemToEdit != null && user != null && ItemToEdit.Users != null && ItemToEdit.Users.Contains(user))
            {
                ItemToEdit.Users.Remove(user);
            }
        }

        #endregion

        #endregion

        #region SaveCommand

        /// <summary>
        /// With no item, null is returned without calling the service.
        /// </summary>
        protected override async Task<BaseSaveResponse> SaveCoreAsync()
        {
            if (ItemToEdit != null)
            {
                return await _serviceManager.UserGroupSaveAsync(ItemToEdit);
            }

            return null;
        }

        #endregion
    }
}
