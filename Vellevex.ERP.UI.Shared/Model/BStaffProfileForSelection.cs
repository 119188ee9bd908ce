/*
 * Groups the staff assignments of one profile for selection. It exposes a sorted display list and
 * the count of primary selections, both re-announced whenever any member staff changes.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.UI.Shared.Model
{
    public partial class BStaffProfileForSelection : ObservableObject
    {
        /// <summary>
        /// Primary-selected staff come first, then secondary-selected, then by first and last name;
        /// the list is rebuilt on each read.
        /// </summary>
        public List<BStaffAffectationForQuotationToEdit> StaffsDisplay { get { return Staffs.OrderByDescending(o => o.IsSelectedPrimary).ThenByDescending(o => o.IsSelectedSecondary).ThenBy(o => o.ItemToSelect?.FirstName).ThenBy(o => o.ItemToSelect?.LastName).ToList(); } }
        public int SelectionCount { get { return Staffs.Count(o => o.IsSelectedPrimary); } }

        public BStaffProfileForSelection(StaffProfileToList profile, List<BStaffAffectationForQuotationToEdit> staffs)
        {
            Profile = profile;
            Staffs = new List<BStaffAffectationForQuotationToEdit>();
            foreach (BStaffAffectationForQuotationToEdit staff in staffs)
            {
                // Each staff is subscribed so that selection changes refresh StaffsDisplay and
                // SelectionCount.
                staff.PropertyChanged += Staff_PropertyChanged;
                Staffs.Add(staff);
            }
            // The list is then replaced by a new copy of the input, holding the same staff objects
            // that were subscribed above.
            Staffs = new List<BStaffAffectationForQuotationToEdit>(staffs);
        }

        private void Staff_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(StaffsDisplay));
            OnPropertyChanged(nameof(SelectionCount));
        }

        [ObservableProperty]
        private StaffProfileToList _profile;
        [ObservableProperty]
        private List<BStaffAffectationForQuotationToEdit> _staffs;
    }
}
