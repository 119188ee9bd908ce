/*
 * Editable numbering scheme: a title, the document type it applies to, a counter reset mode, a
 * number format and an optional fiscal-year start month. Changing the mode adjusts the start month
 * and re-announces the dependent properties. NumberSample renders a preview from the format
 * through the Numbering_FormatSample extension, and it is re-announced whenever the format, mode
 * or month changes.
 */
using System;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Extensions;

namespace Vellevex.ERP.UI.Shared.Model
{
    public class BNumberingToEdit : BObjectWithId
    {
        private string _title;
        public string Title
        {
            get { return _title; }
            set { this.SetProperty(ref _title, value); }
        }

        private DocumentType _documentType;
        public DocumentType DocumentType
        {
            get { return _documentType; }
            set { this.SetProperty(ref _documentType, value); }
        }

        private CounterInitialisationMode _counterInitialisationMode;
        public CounterInitialisationMode CounterInitialisationMode
        {
            get { return _counterInitialisationMode; }
            set {
                // The adjustments below run on every assignment, even one repeating the current
                // mode. Re-setting FiscalYear therefore resets a chosen month back to 1.
                this.SetProperty(ref _counterInitialisationMode, value);
                if (_counterInitialisationMode == CounterInitialisationMode.FiscalYear)
                {
                    this.FiscalYearStartMonth = 1;
                }
                else if (_counterInitialisationMode == CounterInitialisationMode.CalendarYear || _counterInitialisationMode == CounterInitialisationMode.Never)
                {
                    this.FiscalYearStartMonth = null;
                }
                // The month setter has already announced NumberSample. It is raised again here
                // because the mode itself feeds the preview.
                OnPropertyChanged(nameof(this.IsFiscalYearStartMonthEnabled));
                OnPropertyChanged(nameof(this.NumberSample));
            }
        }

        private string? _numberFormat;
        public string? NumberFormat
        {
            get { return _numberFormat; }
            set { this.SetProperty(ref _numberFormat, value); OnPropertyChanged(nameof(this.NumberSample)); }
        }

        public string? NumberSample
        {
            get
            {
                // The preview always uses 30 June of the current year as its sample date. The
                // result is null when NumberFormat is null.
                DateTime dt = new DateTime(DateTime.Now.Year, 6, 30);
                return this.NumberFormat?.Numbering_FormatSample(this.CounterInitialisationMode, dt, this.FiscalYearStartMonth);
            }
        }

        private int? _fiscalYearStartMonth;
        public int? FiscalYearStartMonth
        {
            get { return _fiscalYearStartMonth; }
            set { this.SetProperty(ref _fiscalYearStartMonth, value); OnPropertyChanged(nameof(this.NumberSample)); }
        }
        public bool IsFiscalYearStartMonthEnabled
        {
            // Lists the four modes for which the month editor is enabled. FiscalYear is not among
            // them, so under FiscalYear the month is forced to 1 by the setter while the editor is
            // disabled.
            get { return this.CounterInitialisationMode == CounterInitialisationMode.FiscalYearStart || this.CounterInitialisationMode == CounterInitialisationMode.FiscalYearEnd || this.CounterInitialisationMode == CounterInitialisationMode.Quarterly || this.CounterInitialisationMode == CounterInitialisationMode.HalfYearly; }
        }
    }
}
