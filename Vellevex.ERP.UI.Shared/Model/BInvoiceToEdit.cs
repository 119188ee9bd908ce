/*
 * Holds an editable invoice or credit note for the UI, with observable fields for parties,
 * payment, notes, dates and computed totals. The setters of the three line and file collections
 * subscribe to collection and item changes, and most of those changes funnel into ResfreshCalculs.
 * ResfreshCalculs rebuilds the HT, VAT and TTC amounts and the printable TotalLines list from
 * InvoiceLines. An invoice can be created from a quotation, turned into a credit copy with
 * ToAvoir, or reset with InitializeIds so it can be saved again as a new record.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Extensions;
using Vellevex.ERP.Model.Tools;

namespace Vellevex.ERP.UI.Shared.Model
{
    public partial class BInvoiceToEdit : BObjectWithId
    {
        #region Numerotation & Etats

        /// <summary>
        /// Source quotation id, set by the quotation constructor and carried over by ToAvoir.
        /// </summary>
        public int? QuotationId { get; set; }

        /// <summary>
        /// Left null by ToAvoir and InitializeIds, so a copy has no number until one is assigned.
        /// </summary>
        public string InvoiceNumber { get; set; }

        [ObservableProperty]
        private CustomerToList customer_Contractor;

        [ObservableProperty]
        private AddressToList address_Contractor;

        /// <summary>
        /// Header text for the contractor party, built by SetCustomerInfos from the customer name
        /// and address, or copied as-is from a quotation.
        /// </summary>
        [ObservableProperty]
        private string entete_Contractor;

        [ObservableProperty]
        private CustomerToList customer_Billing;
    
        [ObservableProperty]
        private AddressToList address_Billing;

        [ObservableProperty]
        private string entete_Billing;

        /// <summary>
        /// Starts as Créée in every creation path here; the IsNotEditable and IsSaveAvailable
        /// checks read it.
        /// </summary>
        [ObservableProperty]
        private InvoiceState state;

        [ObservableProperty]
        private DateTime? stateDate;
        #endregion

        #region reglement

        [ObservableProperty]
        private int? paymentModeId;

        [ObservableProperty]
        private string customerHeader;

        #endregion

        #region Textes

        [ObservableProperty]
        private string publicNote;

        [ObservableProperty]
        private string privateNote;

        #endregion

        #region Calculs

        /// <summary>
        /// Not assigned by ResfreshCalculs, which sets only TotalHT, TotalVAT and TotalTTC.
        /// </summary>
        [ObservableProperty]
        private decimal? articlesTotalHT;

        [ObservableProperty]
        private decimal? totalHT;

        [ObservableProperty]
        private decimal? totalVAT;

        [ObservableProperty]
        private decimal? totalTTC;

        #endregion

        #region Infos

        [ObservableProperty]
        private int? ribId;

        [ObservableProperty]
        private DateTime? sendingDate;

        /// <summary>
        /// Backing field for DueDate, written by hand rather than generated so the setter can check
        /// IsCredit.
        /// </summary>
        DateTime? dueDate;
        public DateTime? DueDate
        {
            get
            {
                return dueDate;
            }
            set
            {
                // A credit note never stores a due date: while IsCredit is true, any value written
                // is replaced by null without raising a change notification. Setting IsCredit to
                // true does not clear a date that is already stored; it only affects later writes.
                if (IsCredit)
                {
                    dueDate = null;
                }
                else
                {
                    SetProperty(ref dueDate, value);
                }
            }
        }
        #endregion

        #region Objet

        [ObservableProperty]
        private string invoiceObject;

        #endregion

        #region Pdf original

        [ObservableProperty]
        private int? originalAppFileId;

        #endregion

        #region Toggles

        /// <summary>
        /// Read by the DueDate setter and by InitializeIds, so it should be set before a due date
        /// is assigned.
        /// </summary>
        [ObservableProperty]
        bool isCredit;

        [ObservableProperty]
        bool isAcompteClient;

        #endregion

        #region Calculées

        /// <summary>
        /// Any state other than Créée locks editing.
        /// </summary>
        public bool IsNotEditable => State != InvoiceState.Créée;

        /// <summary>
        /// Saving stays possible in every state except Facturée, so an invoice that is not yet
        /// editable can still be saved.
        /// </summary>
        public bool IsSaveAvailable => State != InvoiceState.Facturée;

        #endregion

        #region Ligne de document

        List<TotalLineToPrint> totalLines;
        public List<TotalLineToPrint> TotalLines
        {
            get => totalLines;
            set
            {
                // SetProperty returns false when the same list reference is assigned again, so the
                // filtered views are only announced when a new list arrives. ResfreshCalculs
                // always assigns a new list.
                if (SetProperty(ref totalLines, value))
                {
                    OnPropertyChanged(nameof(TotalLines_Options));
                    OnPropertyChanged(nameof(TotalLines_Discount));
                    OnPropertyChanged(nameof(TotalLines_VAT));
                    OnPropertyChanged(nameof(TotalLines_Total));
                }
            }
        }

        /// <summary>
        /// False when TotalLines is null or has no discount line.
        /// </summary>
        public bool HasDiscount => TotalLines_Discount?.Any() == true;
        /// <summary>
        /// Each access filters TotalLines again and returns a new list, or null when TotalLines is
        /// null.
        /// </summary>
        public IReadOnlyList<TotalLineToPrint> TotalLines_Discount => TotalLines?.Where(o => o.IsDiscount)?.ToList();

        public bool HasOptions => TotalLines_Options?.Any() == true;
        public IReadOnlyList<TotalLineToPrint> TotalLines_Options => TotalLines?.Where(o => o.IsOption)?.ToList();

        public bool HasVAT => TotalLines_VAT?.Any() == true;
        public IReadOnlyList<TotalLineToPrint> TotalLines_VAT => TotalLines?.Where(o => o.IsVAT)?.ToList();

        /// <summary>
        /// Holds the three summary lines (HT, TVA, TTC) that ResfreshCalculs appends last.
        /// </summary>
        public IReadOnlyList<TotalLineToPrint> TotalLines_Total => TotalLines?.Where(o => o.IsTotal)?.ToList();

        #endregion

        #region Ligne de documents (Lignes de factures, fichiers annexes, ect...)

        private ObservableCollection<BInvoiceLineToEdit> _invoiceLines;
        public ObservableCollection<BInvoiceLineToEdit> InvoiceLines
        {
            get
            {
                return _invoiceLines;
            }
            set
            {
                // Skips all work when the same collection instance is assigned again.
                if (_invoiceLines != value)
                {
                    if (_invoiceLines != null)
                    {
                        // Detaches from the outgoing collection first, so its later changes no
                        // longer trigger a recompute on this invoice.
                        _invoiceLines.CollectionChanged -= InvoiceLines_CollectionChanged;
                    }
                    SetProperty(ref _invoiceLines, value);
                    if (_invoiceLines != null)
                    {
                        _invoiceLines.CollectionChanged += InvoiceLines_CollectionChanged;

                        // Items already in the new collection never raise Add events, so they are
                        // subscribed here. Later additions are subscribed in
                        // InvoiceLines_CollectionChanged.
                        _invoiceLines.ForEach(o => o.PropertyChanged += InvoiceLines_PropertyChanged);
                        // Each line computes its own amounts before the invoice totals are rebuilt
                        // from them.
                        _invoiceLines.ForEach(o => o.RefreshLineCalculs());
                    }
                    // Also runs when the collection is set to null, recomputing with no lines.
                    ResfreshCalculs();
                }
            }
        }


        private void InvoiceLines_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Subscriptions change only for Add and Remove. Every other action, and both of these,
            // ends in a full recompute.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                if (e.NewItems != null)
                {
                    foreach (BInvoiceLineToEdit item in e.NewItems)
                    {
                        item.PropertyChanged += InvoiceLines_PropertyChanged;
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                if (e.OldItems != null)
                {
                    foreach (BInvoiceLineToEdit item in e.OldItems)
                    {
                        item.PropertyChanged -= InvoiceLines_PropertyChanged;
                    }
                }
            }
            ResfreshCalculs();
        }

        private void InvoiceLines_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // ResfreshCalculs itself writes IsIncludedInTotal on every line. Reacting to that
            // property would re-enter the recompute from inside it, so that one name is ignored
            // and any other line change triggers a recompute.
            if (e.PropertyName != nameof(BInvoiceLineToEdit.IsIncludedInTotal))
            {
                ResfreshCalculs();
            }
        }

        private ObservableCollection<BInvoiceAppFileToEdit> _invoiceAppFiles;
        public ObservableCollection<BInvoiceAppFileToEdit> InvoiceAppFiles
        {
            get
            {
                return _invoiceAppFiles;
            }
            set
            {
                if (_invoiceAppFiles != value)
                {
                    if (_invoiceAppFiles != null)
                    {
                        _invoiceAppFiles.CollectionChanged -= InvoiceAppFiles_CollectionChanged;
                    }
                    SetProperty(ref _invoiceAppFiles, value);
                    if (_invoiceAppFiles != null)
                    {
                        _invoiceAppFiles.CollectionChanged += InvoiceAppFiles_CollectionChanged;

                        // Items present on assignment are subscribed here, because the collection
                        // handler only sees later additions.
                        _invoiceAppFiles.ForEach(o => o.PropertyChanged += InvoiceAppFiles_PropertyChanged);
                    }
                    // Totals are computed from InvoiceLines alone, so this recompute gives the
                    // same figures as before.
                    ResfreshCalculs();
                }
            }
        }


        private void InvoiceAppFiles_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                if (e.NewItems != null)
                {
                    foreach (BInvoiceAppFileToEdit item in e.NewItems)
                    {
                        item.PropertyChanged += InvoiceAppFiles_PropertyChanged;
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                if (e.OldItems != null)
                {
                    foreach (BInvoiceAppFileToEdit item in e.OldItems)
                    {
                        item.PropertyChanged -= InvoiceAppFiles_PropertyChanged;
                    }
                }
            }
            ResfreshCalculs();
        }

        /// <summary>
        /// Property changes on attached files have no effect on this invoice.
        /// </summary>
        private void InvoiceAppFiles_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }

        private ObservableCollection<BInvoiceSpecificAppFileToEdit> _invoiceSpecificAppFiles;
        public ObservableCollection<BInvoiceSpecificAppFileToEdit> InvoiceSpecificAppFiles
        {
            get
            {
                return _invoiceSpecificAppFiles;
            }
            set
            {
                if (_invoiceSpecificAppFiles != value)
                {
                    if (_invoiceSpecificAppFiles != null)
                    {
                        _invoiceSpecificAppFiles.CollectionChanged -= InvoiceSpecificAppFiles_CollectionChanged;
                    }
                    SetProperty(ref _invoiceSpecificAppFiles, value);
                    if (_invoiceSpecificAppFiles != null)
                    {
                        _invoiceSpecificAppFiles.CollectionChanged += InvoiceSpecificAppFiles_CollectionChanged;

                        // Mirrors the InvoiceAppFiles setter: detach the old collection, attach
                        // the new one and subscribe its existing items.
                        _invoiceSpecificAppFiles.ForEach(o => o.PropertyChanged += InvoiceSpecificAppFiles_PropertyChanged);
                    }
                    ResfreshCalculs();
                }
            }
        }


        private void InvoiceSpecificAppFiles_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                if (e.NewItems != null)
                {
                    foreach (BInvoiceSpecificAppFileToEdit item in e.NewItems)
                    {
                        item.PropertyChanged += InvoiceSpecificAppFiles_PropertyChanged;
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                if (e.OldItems != null)
                {
                    foreach (BInvoiceSpecificAppFileToEdit item in e.OldItems)
                    {
                        item.PropertyChanged -= InvoiceSpecificAppFiles_PropertyChanged;
                    }
                }
            }
            ResfreshCalculs();
        }

        /// <summary>
        /// Property changes on specific files have no effect on this invoice.
        /// </summary>
        private void InvoiceSpecificAppFiles_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        #endregion

        #region Export

        public int? ExportId { get; set; }

        #endregion

        /// <summary>
        /// Both flags default to false, so calling with no arguments changes nothing. Each header
        /// is rebuilt only when its flag is set.
        /// </summary>
        public void SetCustomerInfos(bool forceContractor = false, bool forceBilling = false)
        {
            if (forceContractor)
            {
                // Reset first, so a null customer and a null address leave an empty header rather
                // than stale text.
                Entete_Contractor = string.Empty;
                if (Customer_Contractor != null)
                {
                    Entete_Contractor = Customer_Contractor.DisplayedName + Environment.NewLine;
                }
                if (Address_Contractor != null)
                {
                    Entete_Contractor += Address_Contractor.DisplayedAddress + Environment.NewLine;
                }
                // Trims every trailing CR or LF character, including any that end the address
                // itself. For name "A" and address "B" the result is "A", a new line, then "B".
                Entete_Contractor = Entete_Contractor.TrimEnd(Environment.NewLine.ToCharArray());
            }

            if (forceBilling)
            {
                Entete_Billing = string.Empty;
                if (Customer_Billing != null)
                {
                    Entete_Billing = Customer_Billing.DisplayedName + Environment.NewLine;
                }
                if (Address_Billing != null)
                {
                    Entete_Billing += Address_Billing.DisplayedAddress + Environment.NewLine;
                }
                Entete_Billing = Entete_Billing.TrimEnd(Environment.NewLine.ToCharArray());
            }
        }

        /// <summary>
        /// Builds the invoice totals and printable summary from the current lines. It can run many
        /// times in a row, once for each line added.
        /// </summary>
        public void ResfreshCalculs()
        {
            if (InvoiceLines != null)
            {
                foreach (var item in InvoiceLines)
                {
                    if (item != null)
                    {
                        // Every line is forced into the total before calculating, so no line can
                        // be excluded here.
                        item.IsIncludedInTotal = true;
                    }
                }
            }

            // A null InvoiceLines passes null to the calculator. When the result is null, the
            // totals and TotalLines keep their previous values.
            var calculs = DocumentsCalculs.GetDocumentCalculs(InvoiceLines?.Select(o => o.ToDocumentLineForCalculs()));
            if (calculs != null)
            {
                TotalHT = calculs.TotalHT;
                TotalVAT = calculs.TotalTVA;
                TotalTTC = calculs.TotalTTC;

                var totals = new List<TotalLineToPrint>();

                // The discount block adds three lines only when the calculator reports discounts.
                if (calculs.HasRemises)
                {
                    totals.Add(new TotalLineToPrint()
                    {
                        IsDiscount = true,
                        Designation = "Total HT avant remises :",
                        Amount = calculs.TotalHTAvantRemises
                    });

                    totals.Add(new TotalLineToPrint()
                    {
                        IsDiscount = true,
                        Designation = "Total HT des remises :",
                        Amount = calculs.TotalHTRemises
                    });

                    // The ratio is discount over pre-discount HT, rounded to 5 decimals and shown
                    // with the "P" format. A discount of 150 on 1000 gives 0.15, displayed as 15
                    // %. When either amount is null or the pre-discount total is not positive, the
                    // amount is null.
                    totals.Add(new TotalLineToPrint()
                    {
                        IsDiscount = true,
                        Designation = "soit une remise de :",
                        StringFormat = "P",
                        Amount = calculs.TotalHTRemises is not null && calculs.TotalHTAvantRemises > 0 && calculs.TotalHTAvantRemises is not null
                            ? Math.Round((decimal)calculs.TotalHTRemises / (decimal)calculs.TotalHTAvantRemises, 5)
                            : null,
                        IsItalic = true,
                    });
                }

                if (calculs.VATCalculs != null)
                {
                    // Adds one line per VAT group. The label shows the HT base in currency format
                    // and the rate through "#.## %", which multiplies by 100, so a rate of 0.2
                    // prints as 20 % and 0.055 as 5.5 %. The amount shown is the VAT for that
                    // group.
                    foreach (var vat in calculs.VATCalculs)
                    {
                        totals.Add(new TotalLineToPrint()
                        {
                            IsVAT = true,
                            Designation = $"{vat.AmountHT:C} à {vat.Rate.ToString("#.## %")} :",
                            Amount = vat.AmountVAT,
                        });
                    }
                }


                // The three summary lines always come last, in the order HT, TVA, TTC. HT and TTC
                // are bold, and all three use font size 14.
                totals.Add(new TotalLineToPrint()
                {
                    IsTotal = true,
                    Designation = "Total HT :",
                    Amount = calculs.TotalHT,
                    FontSize = 14,
                    IsBold = true,
                });

                totals.Add(new TotalLineToPrint()
                {
                    IsTotal = true,
                    Designation = "Total TVA :",
                    Amount = calculs.TotalTVA,
                    FontSize = 14,
                });

                totals.Add(new TotalLineToPrint()
                {
                    IsTotal = true,
                    Designation = "Total TTC :",
                    Amount = calculs.TotalTTC,
                    FontSize = 14,
                    IsBold = true,
                });

                // Assigning a new list raises notifications for TotalLines and its four filtered
                // views.
                TotalLines = totals;
            }
        }

        public BInvoiceToEdit()
        {

        }

        /// <summary>
        /// Copies the parties, headers, payment mode, bank details and object from the quotation,
        /// then imports its lines. The quotation must not be null, because its Id is read first.
        /// </summary>
        public BInvoiceToEdit(BQuotationToEdit quotation)
            : this()
        {
            QuotationId = quotation.Id;

            Customer_Contractor = quotation.Customer_Contractor;
            Address_Contractor = quotation.Address_Contractor;
            Entete_Contractor = quotation.Entete_Contractor;

            Customer_Billing = quotation.Customer_Billing;
            Address_Billing = quotation.Address_Billing;
            Entete_Billing = quotation.Entete_Billing;

            State = InvoiceState.Créée;
            PaymentModeId = quotation.PaymentModeId;
            CustomerHeader = quotation.CustomerHeader;
            RibId = quotation.RibId;
            InvoiceObject = quotation.QuotationObject;
            SendingDate = DateTime.Today;
            // Due date is the last day of the sending month: the first of the month, plus one
            // month, minus one day. Any day of a 30-day month gives the 30th of that month.
            // IsCredit is still false at this point, so the DueDate setter keeps the value.
            DueDate = new DateTime(SendingDate.Value.Year, SendingDate.Value.Month, 1).AddMonths(1).AddDays(-1);
            IsCredit = false;

            AddQuotation(quotation);
        }

        /// <summary>
        /// Appends the quotation's billable lines to the existing ones, so calling it twice
        /// duplicates lines.
        /// </summary>
        public void AddQuotation(BQuotationToEdit quotationToEdit)
        {
            if (InvoiceLines == null)
            {
                // Created through the setter so the collection events are hooked before any line
                // is added.
                InvoiceLines = new ObservableCollection<BInvoiceLineToEdit>();
            }
            if (quotationToEdit != null && quotationToEdit.QuotationLines != null)
            {
                // Copies lines whose IsOptional is false, and optional lines only when
                // IsOptionalSelected is true. Each Add triggers a recompute through the collection
                // handler.
                foreach (var line in quotationToEdit.QuotationLines.Where((o) => (o.IsOptional == false) || (o.IsOptional == true && o.IsOptionalSelected == true)))
                {
                    var invoiceLine = new BInvoiceLineToEdit(line);
                    InvoiceLines.Add(invoiceLine);
                }
            }
            // Covers a null quotation or a quotation without lines, where no Add event fires.
            ResfreshCalculs();
        }

        /// <summary>
        /// Builds an unsaved credit copy with the same parties, notes and sending date. The number
        /// and payment mode are cleared, the state is Créée and IsCredit is true. StateDate,
        /// OriginalAppFileId, ExportId and both file collections are not copied, so they keep their
        /// defaults.
        /// </summary>
        public BInvoiceToEdit ToAvoir()
        {
            var avoir = new BInvoiceToEdit()
            {
                QuotationId = this.QuotationId,
                Customer_Contractor = this.Customer_Contractor,
                Address_Contractor = this.Address_Contractor,
                Entete_Contractor = this.Entete_Contractor,
                Customer_Billing = this.Customer_Billing,
                Address_Billing = this.Address_Billing,
                Entete_Billing = this.Entete_Billing,
                InvoiceNumber = null,
                State = InvoiceState.Créée,
                PaymentModeId = null,
                CustomerHeader = this.CustomerHeader,
                PublicNote = this.PublicNote,
                PrivateNote = this.PrivateNote,
                RibId = this.RibId,
                SendingDate = this.SendingDate,
                DueDate = null,
                InvoiceObject = this.InvoiceObject,
                IsCredit = true,
                IsAcompteClient = false,
            };
            // The collection is assigned before lines are added, so every Add passes through the
            // event handlers and the new line is subscribed.
            avoir.InvoiceLines = new ObservableCollection<BInvoiceLineToEdit>();
            if (InvoiceLines != null)
            {
                foreach (var line in InvoiceLines)
                {
                    // Each line is converted by ToAvoirLine. Its sign and amounts are decided
                    // there, not here.
                    avoir.InvoiceLines.Add(line.ToAvoirLine());
                }
            }

            // Recomputes once more explicitly, which also covers a source with no lines.
            avoir.ResfreshCalculs();

            return avoir;
        }

        /// <summary>
        /// Prepares the invoice to be saved as a new record. Ids, the number, the state and its
        /// date are cleared on the invoice and on every line. Attached files are left untouched.
        /// </summary>
        public void InitializeIds()
        {
            Id = null;
            InvoiceNumber = null;
            State = InvoiceState.Créée;
            StateDate = null;
            // Uses the current date and time, while the quotation constructor uses the date alone.
            SendingDate = DateTime.Now;
            if (!IsCredit)
            {
                // Non-credit invoices get a due date two months after the new sending date. For
                // credit notes, DueDate is left as it is.
                DueDate = this.SendingDate.Value.AddMonths(2);
            }

            // Both the parent link and the line id are cleared, so each line is inserted again
            // with this invoice rather than updated.
            InvoiceLines?.ForEach(l =>
            {
                l.InvoiceId = null;
                l.Id = null;
            });
            
        }
    }
}
