/*
 * Holds the editable fields of one staff member, including the profile and availability dates. The
 * toolkit generates a notifying property for each marked field.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.UI.Shared.Model
{
    public partial class BStaffToEdit : BObjectWithId
    {
        [ObservableProperty]
        StaffProfileToList staffProfile;

        [ObservableProperty]
        string firstName;

        [ObservableProperty]
        string lastName;

        [ObservableProperty]
        string tel;

        [ObservableProperty]
        string email;

        /// <summary>
        /// Both dates are nullable and are set independently, so nothing here keeps AvailableFrom
        /// on or before AvailableTo.
        /// </summary>
        [ObservableProperty]
        DateTime? availableFrom;

        [ObservableProperty]
        DateTime? availableTo;
    }
}
