/*
 * Holds an editable user group: its name, its description, its member list and one access right.
 * The access right is exposed as a bool taken from the AppRights table.
 */
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.UI.Shared.Model
{
    public class BUserGroupToEdit : BObjectWithId
    {
        private string _name;
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        private string _description;
        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        /// <summary>
        /// AppRights is a plain auto-property, so assigning a new table raises no notification, and
        /// bindings on Has_WebAccessToAllEvents do not refresh when it is replaced.
        /// </summary>
        public ApplicationRights AppRights { get; set; }

        /// <summary>
        /// The getter returns false when AppRights is null. The setter ignores the value and raises
        /// no notification when AppRights is null. Otherwise it writes the entry and raises the
        /// notification manually, because the value lives in AppRights rather than in a field that
        /// SetProperty could compare.
        /// </summary>
        public bool Has_WebAccessToAllEvents
        {
            get => AppRights?[ApplicationAccess.WebAccessToAllEvents] ?? false;
            set
            {
                if (AppRights != null)
                {
                    AppRights[ApplicationAccess.WebAccessToAllEvents] = value;
                    OnPropertyChanged(nameof(Has_WebAccessToAllEvents));
                }
            }
        }

        private ObservableCollection<UserToList> _users;
        public ObservableCollection<UserToList> Users
        {
            get => _users;
            set => SetProperty(ref _users, value);
        }
    }
}
