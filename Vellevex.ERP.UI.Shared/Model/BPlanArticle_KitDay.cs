/*
 * Describes one event booking of a kit as it appears inside a visible date window, and turns the
 * event's dates into grid positions. Each date is clamped to DisplayStartDate and DisplayEndDate,
 * then split into three phases: montage up to the manifestation start, the manifestation itself,
 * and demontage from the manifestation end. Day indexes and durations are whole-day numbers taken
 * from these clamped dates, with fractions truncated by the int casts. Evenement is read without
 * null checks, so the constructor supplies an empty one. BPlanArticle_Kit.DetectOverlaps fills
 * HasOverlap, ColumnIndex and ColumnSpan.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.Extensions;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.UI.Shared.Extensions;

namespace Vellevex.ERP.UI.Shared.Model;

public class BPlanArticle_KitDay : ObservableObject
{

    public DateTime DisplayStartDate { get; set; }
    public DateTime DisplayEndDate { get; set; }

    /// <summary>
    /// Takes the event start only when its day falls inside the window; an earlier start is clipped
    /// to DisplayStartDate.
    /// </summary>
    public DateTime DateDebut
    {
        get
        {
            if (Evenement.EvenementStartDate.HasValue)
            {
                if (Evenement.EvenementStartDate.Value.Date >= DisplayStartDate.Date)
                {
                    return Evenement.EvenementStartDate.Value;
                }
            }
            return DisplayStartDate;
        }
    }
    /// <summary>
    /// Takes the event end only when its day is on or before the window's last day; a later end is
    /// clipped to DisplayEndDate.
    /// </summary>
    public DateTime DateFin
    {
        get
        {
            if (Evenement.EvenementEndDate.HasValue)
            {
                if (Evenement.EvenementEndDate.Value.Date <= DisplayEndDate.Date)
                {
                    return Evenement.EvenementEndDate.Value;
                }
            }
            return DisplayEndDate;
        }
    }
    public int? DayIndex { get; set; }
    /// <summary>
    /// Counts calendar days inclusively: a Monday start and a Wednesday end give 3, and any
    /// same-day or inverted range gives 1.
    /// </summary>
    public int DisplayedDaysCount
    {
        get
        {
            var count = 1;
            if (DateFin.Date > DateDebut.Date)
            {
                count = (int)(DateFin.Date - DateDebut.Date).TotalDays + 1;
            }
            return count;
        }
    }
    /// <summary>
    /// A montage is shown only when the manifestation begins after the window's first day, because
    /// otherwise the montage phase lies wholly before the window.
    /// </summary>
    public DateTime? MontageDebutForDisplay
    {
        get
        {
            if (Evenement.MontageDebut.HasValue)
            {
                if (Evenement.ManifestationDebut.HasValue && Evenement.ManifestationDebut.Value.Date > DisplayStartDate.Date)
                {
                    return Evenement.MontageDebut.MaxDate(DisplayStartDate);
                }
            }
            return null;
        }
    }
    /// <summary>
    /// The montage phase ends where the manifestation begins, bounded by both window edges.
    /// </summary>
    public DateTime? MontageFinForDisplay
    {
        get
        {
            if (Evenement.MontageDebut.HasValue)
            {
                if (Evenement.ManifestationDebut.HasValue)
                {
                    return Evenement.ManifestationDebut.MaxDate(DisplayStartDate).MinDate(DisplayEndDate);
                }
            }
            return null;
        }
    }

    public bool HasMontage
    {
        get { return MontageDebutForDisplay.HasValue && MontageFinForDisplay.HasValue; }
    }
    /// <summary>
    /// Offset in whole days from DateDebut, 0 when the montage starts on or before that day.
    /// </summary>
    public int MontageDayIndex
    {
        get
        {
            if (MontageDebutForDisplay.HasValue)
            {
                if (MontageDebutForDisplay.Value.Date > DateDebut.Date)
                {
                    return (int)(MontageDebutForDisplay.Value - DateDebut).TotalDays;
                }
            }
            return 0;
        }
    }
    /// <summary>
    /// The +1 applies only without a visible manifestation; otherwise the end day belongs to the
    /// manifestation. Montage on the 3rd and manifestation on the 5th gives 2, and the result is
    /// never below 1.
    /// </summary>
    public int MontageDurationInDays
    {
        get
        {
            var durationValue = 1;
            if (MontageDebutForDisplay.HasValue && MontageFinForDisplay.HasValue)
            {
                if (ManifestationDebutForDisplay.HasValue)
                {
                    durationValue = (int)(MontageFinForDisplay.Value - MontageDebutForDisplay.Value).TotalDays;
                }
                else
                {
                    durationValue = (int)(MontageFinForDisplay.Value - MontageDebutForDisplay.Value).TotalDays + 1;
                }
            }
            return Math.Max(durationValue, 1);
        }
    }
    public DateTime? ManifestationDebutForDisplay
    {
        get
        {
            if (Evenement.ManifestationDebut.HasValue)
            {
                // A manifestation starting after the window's last day is not shown.
                if (Evenement.ManifestationDebut.Value.Date <= DisplayEndDate.Date)
                {
                    return Evenement.ManifestationDebut.MaxDate(DisplayStartDate);
                }
            }
            return null;
        }
    }
    public DateTime? ManifestationFinForDisplay
    {
        get
        {
            if (ManifestationDebutForDisplay.HasValue)
            {
                if (Evenement.ManifestationFin.HasValue)
                {
                    return Evenement.ManifestationFin.MaxDate(DisplayStartDate).MinDate(DisplayEndDate);
                }
            }
            return null;
        }
    }
    /// <summary>
    /// Measured from the montage start, not from DateDebut, and 0 when there is no montage.
    /// </summary>
    public int ManifestationDayIndex
    {
        get
        {
            if (MontageDebutForDisplay.HasValue && ManifestationDebutForDisplay.HasValue)
            {
                return (int)(ManifestationDebutForDisplay.Value - MontageDebutForDisplay.Value).TotalDays;
            }
            return 0;
        }
    }
    /// <summary>
    /// Inclusive day count, so a single-day manifestation gives 1; it is 0, not 1, when there is no
    /// manifestation.
    /// </summary>
    public int ManifestationDurationInDays
    {
        get
        {
            if (ManifestationDebutForDisplay.HasValue && ManifestationFinForDisplay.HasValue)
            {
                return (int)(ManifestationFinForDisplay.Value - ManifestationDebutForDisplay.Value).TotalDays + 1;
            }
            return 0;
        }
    }
    public DateTime? DemontageDebutForDisplay
    {
        get
        {
            if (Evenement.DemontageFin.HasValue)
            {
                // Demontage starts on the manifestation's last day and is shown only when that day
                // is before the window's last day.
                if (ManifestationFinForDisplay.HasValue && ManifestationFinForDisplay.Value.Date < DisplayEndDate.Date)
                {
                    return ManifestationFinForDisplay.MinDate(DisplayEndDate);
                }
            }
            return null;
        }
    }
    public DateTime? DemontageFinForDisplay
    {
        get
        {
            if (Evenement.DemontageFin.HasValue)
            {
                if (ManifestationFinForDisplay.HasValue)
                {
                    return Evenement.DemontageFin.MaxDate(DisplayStartDate).MinDate(DisplayEndDate);
                }
            }
            return null;
        }
    }
    public bool HasDemontage
    {
        get { return DemontageDebutForDisplay.HasValue && DemontageFinForDisplay.HasValue; }
    }
    /// <summary>
    /// Points to the day after the manifestation ends: DateDebut at midnight on the 1st and a
    /// manifestation ending at midnight on the 4th give 3 + 1 = 4.
    /// </summary>
    public int DemontageDayIndex
    {
        get
        {
            if (DemontageDebutForDisplay.HasValue)
            {
                if (ManifestationFinForDisplay.HasValue && ManifestationFinForDisplay.Value.Date >= DateDebut.Date)
                {
                    return (int)(ManifestationFinForDisplay.Value - DateDebut).TotalDays + 1;
                }
            }
            return 0;
        }
    }
    /// <summary>
    /// Plain difference between the demontage start and end, never below 1.
    /// </summary>
    public int DemontageDurationInDays
    {
        get
        {
            var durationValue = 1;
            if (DemontageDebutForDisplay.HasValue && DemontageFinForDisplay.HasValue)
            {
                durationValue = (int)(DemontageFinForDisplay.Value - DemontageDebutForDisplay.Value).TotalDays;
            }
            return Math.Max(durationValue, 1);
        }
    }
    public int? KitId { get; set; }
    public string KitName { get; set; }
    public string KitColor { get; set; }
    public string NomenclatureName { get; set; }
    public string NomenclatureColor { get; set; }

    public string OriginalNomenclatureName { get; set; }
    public string OriginalNomenclatureColor { get; set; }
    public string AlternateNomenclatureName { get; set; }
    public string AlternateNomenclatureColor { get; set; }

    /// <summary>
    /// Correct when no alternate nomenclature was given, or when the assigned nomenclature is still
    /// the original one.
    /// </summary>
    public bool KitIsAffectationCorrect
    {
        get { return string.IsNullOrWhiteSpace(AlternateNomenclatureName) || OriginalNomenclatureName == NomenclatureName; }
    }

    public bool HasOverlap { get; set; }

    public decimal? KitUsagePercent { get; set; }

    /// <summary>
    /// Compares with 1, so 0.95 counts as not fully used; a missing percentage counts as fully
    /// used.
    /// </summary>
    public bool KitIsFullyUsed
    {
        get
        {
            var defaultLimit = 1;
            if (KitUsagePercent.HasValue)
            {
                return KitUsagePercent >= defaultLimit;
            }
            return true;
        }
    }
    public string ColorToDisplay
    {
        get
        {
            return KitColor ?? NomenclatureColor;
        }
    }
    public string InverseColorToDisplay
    {
        get { return ColorHelper.IdealTextColor(ColorToDisplay); }
    }

    public EvenementArticleToList Evenement { get; set; }
    public string EvenementTextLocation
    {
        get
        {
            return Evenement?.Delivery_City;
        }
    }
    /// <summary>
    /// Shows the original nomenclature name only when the kit was assigned elsewhere, and null
    /// otherwise.
    /// </summary>
    public string EvenementTextAffectation
    {
        get
        {
            if (!KitIsAffectationCorrect)
            {
                return OriginalNomenclatureName;
            }
            return null;
        }
    }
    public int ColumnIndex { get; set; }
    public int ColumnSpan { get; set; } = 1;

    public BPlanArticle_KitDay()
    {
        Evenement = new EvenementArticleToList();
    }
}
