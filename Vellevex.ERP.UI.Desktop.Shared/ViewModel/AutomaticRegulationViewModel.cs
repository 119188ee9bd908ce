using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Media;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Service.Document;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    /// <summary>
    /// View model to expose data to create + save multiple regulation for each invoice.
    /// </summary>
    public class AutomaticRegulationViewModel : FormViewModelBase<BRegulationToEdit?>
    {
        // invoices to settle
        private readonly List<InvoiceToList> _invoices;

        // represent the requested date for each regulation.
        private DateTime? _regulationDate = DateTime.Now;

        // represent the mamimum value of the progress bar.
        private int _progressMaxValue;

        // represent the current value of the progress bar.
        private int _progressValue;

        /// <summary>
        /// Gets Title display on the header of the dialog window.
        /// </summary>
        public override string ViewTitle => "Règlement automatique";

        /// <summary>
        /// Gets geometry displayed on the header of the dialog window.
        /// </summary>
        public override Geometry? ViewGeometry => FindGeometry("CashSync");

        /// <summary>
        /// Gets or sets date of regulation.
        /// </summary>
        public DateTime? RegulationDate
        {
            get => this._regulationDate;
            // Starts at the current date and time. Setting it to null lets each invoice fall back
            // to its own dates.
            set => SetProperty(ref this._regulationDate, value);
        }

        /// <summary>
        /// Gets or sets the mamximum value of the progress bar of the window.
        /// </summary>
        public int ProgressMaxValue
        {
            get => this._progressMaxValue;
            set => SetProperty(ref this._progressMaxValue, value);
        }

        /// <summary>
        /// Gets or sets the progresse value to display.
        /// </summary>
        public int ProgressValue
        {
            get => this._progressValue;
            set => SetProperty(ref this._progressValue, value);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="invoices">list of invoices to settle</param>
        public AutomaticRegulationViewModel(List<InvoiceToList> invoices)
        {
            // The caller's list is kept, not copied, so later changes show up at save time.
            // Changing it during a save makes the loop throw.
            _invoices = invoices;
        }

        /// <summary>
        /// RefreshCoreAsync
        /// </summary>
        protected async override Task<Object?> RefreshCoreAsync()
            => await Task.FromResult<Object?>(null);

        /// <summary>
        /// Create + save regulation for each invoice.
        /// </summary>
        protected async override Task<BaseSaveResponse?> SaveCoreAsync()
        {
            // An empty invoice list gives a maximum of zero, saves nothing and still returns a
            // response.
            this.ProgressMaxValue = this._invoices.Count;
            this.ProgressValue = 0;
            foreach (InvoiceToList invoice in this._invoices)
            {
                // This is incremented before the save. With 3 invoices the bar shows 1, 2, 3 and
                // hits its maximum while the last save is still running.
                this.ProgressValue++;
                // The date falls back from the requested date to the due date, then the sending
                // date, then today. A missing remaining amount becomes 0.
                BRegulationToEdit toEdit = new BRegulationToEdit()
                {
                    IsAutomatic = true,
                    InvoiceId = invoice.Id,
                    DateRef = RegulationDate ?? invoice.DueDate ?? invoice.SendingDate ?? DateTime.Today,
                    Amount = invoice.Regulation_RemainingAmount ?? 0,
                    Comment = "Règlement créé par ERP pour la facture " + invoice.InvoiceNumber
                };

                // Saves run one at a time. If one throws, later invoices are skipped and earlier
                // ones are not undone here.
                await this._serviceManager.RegulationSaveAsync(toEdit);
            }
            return new RegulationSaveResponse();
        }
    }
}
