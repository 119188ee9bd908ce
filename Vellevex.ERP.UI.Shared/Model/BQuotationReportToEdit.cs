/*
 * Edit model for one day's report on a quotation. Six optional clock times are each stored on the
 * report date, and every change to one of them raises change notifications for the three duration
 * properties so bound views recompute. DurationConducteur runs from the earliest start to the
 * latest end, and DurationChantier runs from site start to site end. Each subtracts the pause only
 * when both pause and resume are set, and DurationTotal picks one of the two through IsChauffeur.
 * The two meal flags are kept mutually exclusive.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.UI.Shared.Model
{
    public partial class BQuotationReportToEdit : BObjectWithId
    {
        /// <summary>
        /// QuotationSummary is computed from Quotation, so it has to be re-notified whenever
        /// Quotation changes.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(QuotationSummary))]
        QuotationToList quotation;

        [ObservableProperty] 
        DateTime reportDate;

        public StaffToList Staff { get; set; }

        DateTime? depotDepart;
        /// <summary>
        /// The value is combined with ReportDate when stored and again when read, so a value read
        /// after ReportDate changes lands on the new day. The other five time properties follow the
        /// same pattern.
        /// </summary>
        public DateTime? DepotDepart
        {
            get => depotDepart.HasValue ? GetDateAndTimeFromTimePicker(depotDepart.Value) : null;
            set
            {
                depotDepart = value.HasValue ? GetDateAndTimeFromTimePicker(value.Value) : null;
                OnPropertyChanged();
                // Duration properties have no backing fields, so the UI only re-reads them because
                // of this call.
                RaiseDurationPropertiesChanged();
            }
        }

        DateTime? chantierDebut;
        public DateTime? ChantierDebut
        {
            get => chantierDebut.HasValue ? GetDateAndTimeFromTimePicker(chantierDebut.Value) : null;
            set
            {
                chantierDebut = value.HasValue ? GetDateAndTimeFromTimePicker(value.Value) : null;
                OnPropertyChanged();
                RaiseDurationPropertiesChanged();
            }
        }

        DateTime? chantierPause;
        public DateTime? ChantierPause
        {
            get => chantierPause.HasValue ? GetDateAndTimeFromTimePicker(chantierPause.Value) : null;
            set
            {
                chantierPause = value.HasValue ? GetDateAndTimeFromTimePicker(value.Value) : null;
                OnPropertyChanged();
                RaiseDurationPropertiesChanged();
            }
        }

        DateTime? chantierReprise;
        public DateTime? ChantierReprise
        {
            get => chantierReprise.HasValue ? GetDateAndTimeFromTimePicker(chantierReprise.Value) : null;
            set
            {
                chantierReprise = value.HasValue ? GetDateAndTimeFromTimePicker(value.Value) : null;
                OnPropertyChanged();
                RaiseDurationPropertiesChanged();
            }
        }

        DateTime? chantierFin;
        public DateTime? ChantierFin
        {
            get => chantierFin.HasValue ? GetDateAndTimeFromTimePicker(chantierFin.Value) : null;
            set
            {
                chantierFin = value.HasValue ? GetDateAndTimeFromTimePicker(value.Value) : null;
                OnPropertyChanged();
                RaiseDurationPropertiesChanged();
            }
        }




        DateTime? depotRetour;
        public DateTime? DepotRetour
        {
            get => depotRetour.HasValue? GetDateAndTimeFromTimePicker(depotRetour.Value):null;
            set
            {
                depotRetour = value.HasValue ? GetDateAndTimeFromTimePicker(value.Value) : null;
                OnPropertyChanged();
                RaiseDurationPropertiesChanged();
            }
        }


        /// <summary>
        /// DateTimePicker only has Time property, this method combines it with the report date
        /// </summary>
        DateTime GetDateAndTimeFromTimePicker(DateTime timeOnlyValue)
        {
            // Only the date part of ReportDate is used. The time of day comes from the picker
            // value and is truncated to whole seconds, so a picker time of 08:30:15.7 becomes
            // 08:30:15 on the report day. The result has Unspecified kind.
            DateOnly dateOnly = new(ReportDate.Date.Year, ReportDate.Date.Month, ReportDate.Date.Day);
            TimeOnly timeOnly = TimeOnly.FromDateTime(timeOnlyValue);

            return new DateTime(dateOnly.Year, dateOnly.Month, dateOnly.Day, timeOnly.Hour, timeOnly.Minute, timeOnly.Second);
        }



        /// <summary>
        /// Toggling this flag switches DurationTotal between the driver span and the site span.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(DurationConducteur), nameof(DurationChantier), nameof(DurationTotal))]
        bool isChauffeur;

        [ObservableProperty] 
        string comment;

        bool repasClient;
        public bool RepasClient
        {
            get => repasClient; 
            set
            {
                // internal rule : RepasClient and RepasPanier can't be checked at the same time
                if (value && RepasPanier)
                    RepasPanier = false;
                SetProperty(ref repasClient, value);
            }
        }

        bool repasPanier;
        public bool RepasPanier
        {
            get => repasPanier;
            set
            {
                // internal rule : RepasClient and RepasPanier can't be checked at the same time
                if (value && RepasClient)
                    RepasClient = false;
                SetProperty(ref repasPanier, value);
            }
        }

        /// <summary>
        /// A null Quotation or ManifestationType makes those parts of the text empty, not null.
        /// </summary>
        public string QuotationSummary => $"{Quotation?.QuotationNumber} - {Quotation?.ManifestationType?.Intitule} à {Quotation?.Delivery_City_Display}";


        void RaiseDurationPropertiesChanged()
        {
            OnPropertyChanged(nameof(DurationConducteur));
            OnPropertyChanged(nameof(DurationChantier));
            OnPropertyChanged(nameof(DurationTotal));
        }

        public TimeSpan DurationConducteur
        {
            get
            {
                // Min over nullable values skips nulls, so if departure is 07:00 and site start is
                // 08:00 the result is 07:00. If departure is unset the result is 08:00, and it is
                // null only when both are unset.
                List<TimeSpan?> startValues = new() { DepotDepart?.TimeOfDay, ChantierDebut?.TimeOfDay };
                TimeSpan? minValue = startValues.Min();

                List<TimeSpan?> endValues = new() { ChantierFin?.TimeOfDay, DepotRetour?.TimeOfDay};
                // Max skips nulls in the same way, picking the later of site end and depot return.
                TimeSpan? maxValue = endValues.Max();

                return GetDurationWithoutPause(minValue, maxValue);
            }
        }

        public TimeSpan DurationChantier
        {
            get
            {
                return GetDurationWithoutPause(ChantierDebut?.TimeOfDay, ChantierFin?.TimeOfDay);
            }
        }


        /// <summary>
        /// If either bound is missing the result is zero. For example, 07:00 to 17:30 gives 10:30,
        /// and with a pause from 12:00 to 12:45 it gives 9:45. The pause is taken from full
        /// DateTimes, but all times share ReportDate, so this equals the time-of-day difference.
        /// </summary>
        TimeSpan GetDurationWithoutPause(TimeSpan? minValue, TimeSpan? maxValue)
        {
            if (minValue.HasValue && maxValue.HasValue)
            {
                TimeSpan totalDuration = maxValue.Value - minValue.Value;
                if (ChantierPause.HasValue)
                {
                    if (ChantierReprise.HasValue)
                    {
                        TimeSpan pauseDuration = ChantierReprise.Value - ChantierPause.Value;
                        return totalDuration - pauseDuration;
                    }
                    // No return : don't decompose if chantierReprise is missing, as user is still working
                }

                return totalDuration;
            }

            return TimeSpan.Zero;
        }

        public TimeSpan DurationTotal
        {
            get
            {
                // If IsChauffeur is false, travel to and from the depot is left out.
                return IsChauffeur ? DurationConducteur : DurationChantier;
            }
        }
    }
}
