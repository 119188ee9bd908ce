/*
 * Holds a user being edited in the UI. The toolkit's source generator turns each
 * [ObservableProperty] field into a property that raises change notification. The flags at the end
 * are computed from those properties, and the NotifyPropertyChangedFor attributes re-raise a flag
 * whenever one of its inputs changes.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.UI.Shared.Model
{
    public partial class BUserToEdit : BObjectWithId
    {
        public BUserToEdit()
        {
            IsActive = true;
            IsCurrentPasswordFilled = false;
        }

        #region Persisted properties
        [ObservableProperty]
        private string lastName;

        [ObservableProperty]
        private string firstName;

        [ObservableProperty]
        private string email;

        [ObservableProperty]
        private bool isActive = true;

        /// <summary>
        /// A change of type re-raises all three type flags, so type choices bound to them refresh
        /// together.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsDomainUser), nameof(IsStandaloneUser), nameof(IsInactiveUser))]
        private UserType userType;

        [ObservableProperty]
        private string userName;

        /// <summary>
        /// A new password re-raises both password flags, while the confirmation only affects the
        /// match check.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(NeedsNewPassword), nameof(IsNewPasswordOK))]
        private string newPassword;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsNewPasswordOK))]
        private string newPasswordConfirm;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(HasSignaturePic))]
        private byte[] signaturePic;

        [ObservableProperty]
        private string securityIdentifier;

        [ObservableProperty]
        private int? staffId;


        #endregion

        #region Domain groups
        [ObservableProperty]
        private System.Collections.ObjectModel.ObservableCollection<UserGroupToList> userGroups;


        #endregion

        #region Bindable properties
        /// <summary>
        /// Setters act only on true, and setting false leaves the type unchanged. Choosing domain
        /// or standalone also sets IsActive back to true.
        /// </summary>
        public bool IsDomainUser { get { return UserType == UserType.DomainUser; } set { if (value) { UserType = UserType.DomainUser;IsActive = true; } } }
        public bool IsStandaloneUser { get { return UserType == UserType.StandaloneUser; } set { if (value) { UserType = UserType.StandaloneUser; IsActive = true; } } }
        /// <summary>
        /// The inactive choice stores -1 as the type and clears IsActive.
        /// </summary>
        public bool IsInactiveUser { get { return (int)UserType == -1; } set { if (value) { UserType = (UserType)(-1); IsActive = false; } } }
        public bool NeedsNewPassword { get { return !string.IsNullOrWhiteSpace(NewPassword); } }
        /// <summary>
        /// For example, "abc"/"abc" gives true, while "abc"/"abd" or blank/blank gives false.
        /// </summary>
        public bool IsNewPasswordOK { get { return !string.IsNullOrWhiteSpace(NewPassword) && NewPassword == NewPasswordConfirm; } }
        /// <summary>
        /// A null array and an empty array both count as no picture.
        /// </summary>
        public bool HasSignaturePic { get { return (SignaturePic?.Length??0) > 0; } }
        /// <summary>
        /// This is a plain auto-property, so later assignments raise no change notification.
        /// </summary>
        public bool IsCurrentPasswordFilled { get; set; }

        #endregion
    }
}
