/*
 * Represents one staff member's day in a staff plan, adding the staff, their row index and that
 * day's plans to the base day. The constructor narrows the given plans to this date and staff. The
 * count and flag properties derive from that collection, and the generated Staff and Plans
 * properties notify them when replaced.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.UI.Shared.Model
{
    public partial class BPlanStaff_StaffDay : BPlanStaff_Day
    {
        [ObservableProperty]
        int staffIndex;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(MontagesCount), nameof(HasMontages), nameof(DemontagesCount), nameof(HasDemontages), nameof(PreparationsCount), nameof(HasPreparations))]
        StaffToList staff;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(MontagesCount), nameof(HasMontages), nameof(DemontagesCount), nameof(HasDemontages), nameof(PreparationsCount), nameof(HasPreparations))]
        ObservableCollection<QuotationStaffPlanToList> plans;

        public bool HasMontages
        {
            // A null count, from unset Plans, reads as false.
            get { return MontagesCount.HasValue ? MontagesCount.Value > 0 : false; }
        }
        public int? MontagesCount
        {
            // Counts distinct quotations, not plan rows: two montage plans for quotation 5 and one
            // for 7 give 2.
            get { return Plans?.Where(o => o.IsMontage).DistinctBy(o => o.QuotationId).Count(); }
        }
        public bool HasDemontages
        {
            get { return DemontagesCount.HasValue ? DemontagesCount.Value > 0 : false; }
        }
        public int? DemontagesCount
        {
            get { return Plans?.Where(o => o.IsDemontage).DistinctBy(o => o.QuotationId).Count(); }
        }
        public bool HasPreparations
        {
            get { return PreparationsCount.HasValue ? PreparationsCount.Value > 0 : false;  }
        }
        public int? PreparationsCount
        {
            get { return Plans?.Where(o => o.IsPreparation).DistinctBy(o => o.QuotationId).Count(); }
        }

        public BPlanStaff_StaffDay(DateTime datePlan, StaffToList staff, int staffIndex, int weekIndex, int weekNumber, bool isWeekEnd, int dayIndex, List<QuotationStaffPlanToList> plans = null) : base(datePlan, weekIndex, weekNumber, isWeekEnd, dayIndex)
        {
            StaffIndex = staffIndex;
            Staff = staff;
            // Without a list, Plans stays null, so every count is null and every flag false.
            if (plans != null)
            {
                // PlanDate must equal datePlan exactly, time of day included, and plans with no
                // staff are dropped before the id check.
                Plans = new ObservableCollection<QuotationStaffPlanToList>(plans
                    .Where(o => o.PlanDate == datePlan
                    && o.Staff != null && o.Staff.Id == Staff.Id));
            }
        }
    }
}
