/*
 * Edits one user record in a desktop form. The constructor seeds a placeholder holding only the
 * optional id and IsStandaloneUser. Loading fills the staff list and, when an id is set, swaps the
 * placeholder for the server copy. Commands then change that item in place: the password boxes
 * copy their text into NewPassword and NewPasswordConfirm, a file dialog loads a signature image
 * as raw bytes, and a group picker appends groups to UserGroups. Saving sends the whole item to
 * UserSaveAsync, and OnItemToEditPropertyChanged keeps the enabled state of the commands in step
 * with the item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using HandyControl.Tools.Extension;
using Vellevex.ERP.Model.Service.Settings;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public partial class UserEditViewModel : FormViewModelBase<BUserToEdit>
    {
        #region Variables d'instance

        /// <summary>
        /// The source generator turns this into the bindable Staffs property. RefreshStaffListAsync
        /// replaces the whole collection on every refresh rather than editing it.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<Model.DTO.StaffToList> staffs;

        #endregion

        #region Constructeur

        /// <summary>
        /// A null id means a new user, and the title and subtitle both test Id for null.
        /// IsStandaloneUser = true stays in effect only while no server copy replaces this
        /// placeholder.
        /// </summary>
        public UserEditViewModel(int? userId = null) : base()
        {
            ItemToEdit = new BUserToEdit
            {
                Id = userId,
                IsStandaloneUser = true
            };
        }

        #endregion

        #region Propriétés

        public override Geometry ViewGeometry => FindGeometry("AccountCog");

        public override string ViewTitle => ItemToEdit?.Id == null ? "Nouvel utilisateur" : "Modification d'un utilisateur";

        /// <summary>
        /// For an existing user this shows "FirstName LastName". When both names are null, the
        /// interpolation yields a single space.
        /// </summary>
        public override string ViewSubtitle => ItemToEdit?.Id == null ? "Création" : $"{ItemToEdit.FirstName} {ItemToEdit.LastName}";

        #endregion

        #region Méthodes ovrerridées

        /// <summary>
        /// Each call re-evaluates the two commands whose enabled state depends on the item. For
        /// example, clearing SignaturePic turns RemoveSignaturePic off once HasSignaturePic becomes
        /// false.
        /// </summary>
        public override void OnItemToEditPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            CheckUserAccountCommand.NotifyCanExecuteChanged();
            RemoveSignaturePicCommand.NotifyCanExecuteChanged();
        }

        protected override async Task OnLoadedAsync()
        {
            await RefreshCoreAsync();
        }

        /// <summary>
        /// The staff list is fetched first so the picker has its choices before the user's data
        /// arrives. If the fetch for an existing id returns null, the placeholder stays with only
        /// its Id, and a save would send that placeholder.
        /// </summary>
        protected override async Task<object > RefreshCoreAsync()
        {
            await RefreshStaffListAsync();

            if (ItemToEdit != null)
            {
                if (ItemToEdit.Id != null)
                {
                    var item = await _serviceManager.UserGetForEditAsync(ItemToEdit.Id);

                    if (item != null)
                    {
                        ItemToEdit = item;
                    }
                }
            }

            return null;
        }

        private async Task RefreshStaffListAsync()
        {
            // Passes no search criteria and the Empty pagination request. A null response or a
            // null Items list becomes an empty collection, so the binding never sees null.
            var response = await _serviceManager.StaffSearchAsync(null, null, null, Model.Service.Base.PaginationRequest.Empty);

            Staffs = new ObservableCollection<Model.DTO.StaffToList>(response?.Items ?? []);
        }

        #endregion

        #region Commandes

        #region CheckUserAccountCommand

        /// <summary>
        /// The command is built on first access and then cached, so NotifyCanExecuteChanged reaches
        /// the same instance the view is bound to.
        /// </summary>
        private RelayCommand _checkUserAccountCommand;

        public RelayCommand CheckUserAccountCommand
            => _checkUserAccountCommand ?? (_checkUserAccountCommand = new RelayCommand(CheckUserAccount, CanCheckUserAccount));

        private bool CanCheckUserAccount()
        {
            return ItemToEdit != null;
        }

        private void CheckUserAccount()
        {

        }

        #endregion


        #region NewPasswordChangedCommand

        private RelayCommand<PasswordBox> newPasswordChangedCommand;

        public RelayCommand<PasswordBox> NewPasswordChangedCommand
            => newPasswordChangedCommand ?? (newPasswordChangedCommand = new RelayCommand<PasswordBox>(NewPasswordChanged));

        /// <summary>
        /// A WPF PasswordBox does not expose Password as a bindable property, so the view passes
        /// the box itself and its text is copied here. A null box stores null.
        /// </summary>
        private void NewPasswordChanged(PasswordBox passwordBox)
        {
            if (ItemToEdit != null)
            {
                ItemToEdit.NewPassword = passwordBox?.Password;
            }
        }

        #endregion

        #region NewPasswordConfirmChangedCommand

        private RelayCommand<PasswordBox> newPasswordConfirmChangedCommand;

        public RelayCommand<PasswordBox> NewPasswordConfirmChangedCommand
            => newPasswordConfirmChangedCommand ?? (newPasswordConfirmChangedCommand = new RelayCommand<PasswordBox>(NewPasswordConfirmChanged));

        private void NewPasswordConfirmChanged(PasswordBox passwordBox)
        {
            if (ItemToEdit != null)
            {
                ItemToEdit.NewPasswordConfirm = passwordBox?.Password;
            }
        }

        #endregion

        #region ChangeSignaturePicCommand

        private RelayCommand changeSignaturePicCommand;

        public RelayCommand ChangeSignaturePicCommand
            => changeSignaturePicCommand ?? (changeSignaturePicCommand = new RelayCommand(ChangeSignaturePic, CanChangeSignaturePic));

        private bool CanChangeSignaturePic()
        {
            return ItemToEdit != null;
        }

        /// <summary>
        /// ShowDialog returns bool?, so only an explicit true (a file was chosen) replaces the
        /// picture. Cancelling leaves SignaturePic unchanged.
        /// </summary>
        private void ChangeSignaturePic()
        {
            if (ItemToEdit != null)
            {
                var openFileDialog = new Microsoft.Win32.OpenFileDialog();
                // The filter format is "description|patterns", with the patterns separated by
                // semicolons.
                openFileDialog.Filter = "Fichiers image(*.jpg; *.jpeg; *.png; *.bmp)|*.jpg; *.jpeg; *.png; *.bmp";

                if (openFileDialog.ShowDialog() == true)
                {
                    // Lis le fichier sélectionné en mémoire.
                    var file = openFileDialog.FileName;
                    ItemToEdit.SignaturePic = File.ReadAllBytes(file);
                }
            }
        }

        #endregion

        #region RemoveSignaturePicCommand

        private RelayCommand removeSignaturePicCommand;

        public RelayCommand RemoveSignaturePicCommand
            => removeSignaturePicCommand ?? (removeSignaturePicCommand = new RelayCommand(RemoveSignaturePic, CanRemoveSignaturePic));

        /// <summary>
        /// The command is enabled only while the item holds a picture, and it is re-checked on
        /// every item property change.
        /// </summary>
        private bool CanRemoveSignaturePic()
        {
            return ItemToEdit != null && ItemToEdit.HasSignaturePic;
        }

        private void RemoveSignaturePic()
        {
            if (ItemToEdit != null)
            {
                ItemToEdit.SignaturePic = null;
            }
        }

        #endregion

        #region AddUserGroupCommand

        private AsyncRelayCommand _addUserGroupCommand;

        public AsyncRelayCommand AddUserGroupCommand
            => _addUserGroupCommand ?? (_addUserGroupCommand = new AsyncRelayCommand(AddUserGroup, CanAddUserGroup));

        private bool CanAddUserGroup()
        {
            return true;
        }

        /// <summary>
        /// Passes the ids of the groups already assigned so that UserGroupSelectViewModel drops
        /// them from its search results. When UserGroups is null, a null array is passed and the
        /// picker shows every group.
        /// </summary>
        public async Task AddUserGroup()
        {
            var result = await ShowAsDialogAsync<UserGroupSelectView>(new UserGroupSelectViewModel(ItemToEdit?.UserGroups?.Select(o => o.Id).ToArray())); ;
            
            // A null result means the dialog was not validated, so nothing changes.
            if (ItemToEdit != null && result != null)
            {
                // Dans le cas où l'utilisateur a cliqué sur "Valider", les groupes sélectionnés sont retournés.
                var userGroups = result as List<object>;

                if (userGroups != null)
                {
                    if (ItemToEdit.UserGroups == null)
                    {
                        ItemToEdit.UserGroups = [];
                    }

                    // OfType keeps only UserGroupToList entries, so anything else in the returned
                    // list is ignored. A result that is not a List<object> adds nothing.
                    ItemToEdit.UserGroups.AddRange(userGroups.OfType <Model.DTO.UserGroupToList>());
                }
            }
        }

        #endregion

        #region RemoveUserGroupCommand

        /// <summary>
        /// The attribute generates RemoveUserGroupCommand, and the view passes the group row as its
        /// parameter. Contains and Remove use the collection's own equality, and a group absent
        /// from the list is silently ignored.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanRemoveUserGroup))]
        public void RemoveUserGroup(Model.DTO.UserGroupToList userGroup)
        {
            if (ItemToEdit != null && userGroup != null && ItemToEdit.UserGroups != null && ItemToEdit.UserGroups.Contains(userGroup))
            {
                ItemToEdit.UserGroups.Remove(userGroup);
            }
        }

        private bool CanRemoveUserGroup(Model.DTO.UserGroupToList userGroup)
        {
            return ItemToEdit != null;
        }

        #endregion

        #endregion

        #region SaveCommand

        /// <summary>
        /// With no item, null is returned and no service call is made.
        /// </summary>
        protected override async Task<Model.Service.Base.BaseSaveResponse> SaveCoreAsync()
        {
            if (ItemToEdit != null)
            {
                return await _serviceManager.UserSaveAsync(ItemToEdit);
            }

            return null;
        }

        #endregion
    }
}
