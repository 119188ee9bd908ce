/*
 * Edit model for one dated staff plan of a quotation. It keeps a flat collection of staff
 * assignments plus role flags, and builds per-profile groups on demand for selection screens.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.UI.Shared.Model
{
    public partial class BQuotationStaffPlanToEdit : BObjectWithId
    {
        /// <summary>
        /// Rebuilt on every read, so each access yields new group objects that subscribe to the
        /// same staff items.
        /// </summary>
        public List<BStaffProfileForSelection> Profiles
        {
            get
            {
                List<BStaffProfileForSelection> list = new List<BStaffProfileForSelection>();
                // Groups by profile id, with a missing assignment or id keyed as -1, and sorts the
                // groups by that key; e.g. ids 2, 1, 2 and a null give groups [1], [2, 2] and
                // [-1].
                foreach (List<BStaffAffectationForQuotationToEdit> staffs in Staffs.GroupBy(u => u.ItemToSelect?.StaffProfileId ?? -1).Select(grp => grp.ToList()).OrderBy(o => o.FirstOrDefault()?.ItemToSelect?.StaffProfileId ?? -1))
                {
                    int? staffProfileId = staffs.First().ItemToSelect?.StaffProfileId;
                    // Groups whose first item has no profile id are skipped, so staff without a
                    // profile never appear; the profile name comes from the group's first member.
                    if (staffProfileId.HasValue)
                    {
                        StaffProfileToList profile = new StaffProfileToList()
                        {
                            Id = staffProfileId.Value,
                            Name = staffs.First().ItemToSelect?.StaffProfileName ?? string.Empty
                        };
                        list.Add(new BStaffProfileForSelection(profile, staffs));
                    }
                }
                return list;
            }
        }
        public ObservableCollection<BStaffAffectationForQuotationToEdit> Staffs { get; set; } = new ObservableCollection<BStaffAffectationForQuotationToEdit>();

        public BQuotationStaffPlanToEdit(DateTime planDate, QuotationToList quotation)
        {
            PlanDate = planDate;
            Quotation = quotation;
            Staffs = new ObservableCollection<BStaffAffectationForQuotationToEdit>();
        }

        [ObservableProperty]
        private QuotationToList _quotation;

        [ObservableProperty]
        private bool _isManager;

        [ObservableProperty]
        private bool _isPreparation;

        [ObservableProperty]
        private bool _isMontage;

        [ObservableProperty]
        private bool _isDemontage;

        [ObservableProperty]
        private DateTime _planDate;
    }
}
