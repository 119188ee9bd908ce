/*
 * A single day of the staff plan that holds that day's events. It also exposes counts and flags
 * for the quotations on the day that have a montage, demontage or preparation. Assigning a new
 * Evenements collection raises change notifications for all six derived properties. Adding to or
 * removing from the existing collection raises none of them.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.UI.Shared.Model.ToPlan;

namespace Vellevex.ERP.UI.Shared.Model;

public partial class BPlanStaff_Day : BPlanBaseDay
{
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(MontagesCount))]
    [NotifyPropertyChangedFor(nameof(HasMontages))]
    [NotifyPropertyChangedFor(nameof(DemontagesCount))]
    [NotifyPropertyChangedFor(nameof(HasDemontages))]
    [NotifyPropertyChangedFor(nameof(PreparationsCount))]
    [NotifyPropertyChangedFor(nameof(HasPreparations))]
    private ObservableCollection<BPlanGeneral_Evenement> evenements;

    #region Extra events

    public bool HasMontages => MontagesCount is not null && MontagesCount.Value > 0;

    /// <summary>
    /// DistinctBy keeps only the first event for each QuotationId, so only that event's flag is
    /// counted. For example, if a quotation's first event is not a montage and its second one is,
    /// the count is 0. A null Evenements gives null, which makes HasMontages false.
    /// </summary>
    public int? MontagesCount => Evenements?.DistinctBy(o => o.QuotationId).Count(o => o.IsMontage);

    public bool HasDemontages => DemontagesCount is not null && DemontagesCount.Value > 0;

    public int? DemontagesCount => Evenements?.DistinctBy(o => o.QuotationId).Count(o => o.IsDemontage);

    public bool HasPreparations => PreparationsCount is not null && PreparationsCount.Value > 0;

    public int? PreparationsCount => Evenements?.DistinctBy(o => o.QuotationId).Count(o => o.IsPreparation);

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="datePlan">Day 's date.</param>
    /// <param name="weekIndex">The index the week starts at.</param>
    /// <param name="weekNumber">Week 's index.</param>
    /// <param name="isWeekEnd">Flag to identify if it's weekend.</param>
    /// <param name="dayIndex">The index the day starts at.</param>
    public BPlanStaff_Day(DateTime datePlan, int weekIndex, int weekNumber, bool isWeekEnd, int dayIndex) : base(datePlan, weekIndex, weekNumber, isWeekEnd)
    {
        // DayIndex is set after the base constructor has stored the date, week and weekend values.
        DayIndex = dayIndex;
    }

    #endregion Extra events
}
