/*
 * Holds an editable quotation and keeps its totals current. The quotation carries three
 * customer/address/header sets, event and assembly dates, notes and monetary totals. Assigning
 * QuotationLines, QuotationAppFiles or QuotationSpecificAppFiles hooks the collection's
 * CollectionChanged event, and for lines also each item's PropertyChanged. Adding, removing or
 * editing content then re-runs ResfreshCalculs. That method first walks the lines by LineLevel to
 * set their total and option inclusion flags. It then passes the lines to DocumentsCalculs, copies
 * the resulting HT, VAT and TTC amounts, and rebuilds TotalLines, from which the grouped discount,
 * option, VAT and total lists are filtered.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Vellevex.ERP.Model;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Newtonsoft.Json;
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.Tools;
using System.Collections.ObjectModel;
using Vellevex.ERP.Model.Extensions;
using System.Collections.Specialized;

namespace Vellevex.ERP.UI.Shared.Model
{
    public partial class BQuotationToEdit : BObjectWithId
    {
        #region Champs privés

        /// <summary>
        /// Contractor, billing and delivery each have a customer, an address and a text header;
        /// SetCustomerInfos rebuilds a header from its customer and address when asked, not on
        /// every assignment.
        /// </summary>
        private CustomerToList customer_Contractor;
        private AddressToList address_Contractor;
        private string entete_Contractor;
        private CustomerToList customer_Billing;
        private AddressToList address_Billing;
        private string entete_Billing;
        private CustomerToList customer_Delivery;
        private AddressToList address_Delivery;
        private string entete_Delivery;
        /// <summary>
        /// Fields marked ObservableProperty get a generated public property with the PascalCase
        /// name that raises PropertyChanged on change; code here reads them through those
        /// properties (UserId, TotalHT, MontageDebut…).
        /// </summary>
        [ObservableProperty]
        private int? userId;
        [ObservableProperty]
        private int? sellerUserId;
        [ObservableProperty]
        private string quotationNumber;
        /// <summary>
        /// Starts as Draft, so a fresh quotation reports IsNotEditable as false until another state
        /// is assigned.
        /// </summary>
        private QuotationState _state = QuotationState.Draft;
        [ObservableProperty]
        private DateTime? stateDate;
        [ObservableProperty]
        private int? paymentModeId;
        [ObservableProperty]
        private string customerHeader;
        [ObservableProperty]
        private string publicNote;
        [ObservableProperty]
        private string privateNote;
        [ObservableProperty]
        private decimal? articlesTotalHT;
        [ObservableProperty]
        private decimal? totalHT;
        [ObservableProperty]
        private decimal? totalVAT;
        [ObservableProperty]
        private decimal? totalTTC;
        [ObservableProperty]
        private DateTime? sendingDate;
        [ObservableProperty]
        private DateTime? validityDate;
        [ObservableProperty]
        private int? manifestationTypeId;
        [ObservableProperty]
        private string manifestationTypeName;
        [ObservableProperty]
        private DateTime? manifestationDebut;
        [ObservableProperty]
        private DateTime? manifestationFin;
        [ObservableProperty]
        private DateTime? montageDebut;
        [ObservableProperty]
        private DateTime? montageFin;
        [ObservableProperty]
        private DateTime? demontageDebut;
        [ObservableProperty]
        private DateTime? demontageFin;
        [ObservableProperty]
        private DateTime? preparationDate;
        [ObservableProperty]
        private string quotationObject;
        [ObservableProperty]
        private int? originalAppFileId;
        [ObservableProperty]
        private int? ribId;
        [ObservableProperty]
        private string productionComment;
        [ObservableProperty]
        private DateTime? alertDate;
        [ObservableProperty]
        private bool alertState;
        /// <summary>
        /// Replaced as a whole by ResfreshCalculs on each recalculation rather than edited in
        /// place, so the setter's notifications for the filtered lists fire.
        /// </summary>
        private List<TotalLineToPrint> _totalLines;
        /// <summary>
        /// Each collection setter swaps its CollectionChanged subscription from the old instance to
        /// the new one, so only the currently assigned instance drives recalculation.
        /// </summary>
        private ObservableCollection<BQuotationLineToEdit> _quotationLines;
        private ObservableCollection<BQuotationAppFileToEdit> _quotationAppFiles;
        private ObservableCollection<BQuotationSpecificAppFileToEdit> _quotationSpecificAppFiles;


        #endregion Champs privés

        #region Props

        public CustomerToList Customer_Contractor
        {
            get => customer_Contractor;
            set => SetProperty(ref customer_Contractor, value);
        }

        public AddressToList Address_Contractor
        {
            get => address_Contractor;
            set => SetProperty(ref address_Contractor, value);
        }

        public string Entete_Contractor
        {
            get => entete_Contractor;
            set => SetProperty(ref entete_Contractor, value);
        }

        public CustomerToList Customer_Billing
        {
            get => customer_Billing;
            set => SetProperty(ref customer_Billing, value);
        }

        public AddressToList Address_Billing
        {
            get => address_Billing;
            set => SetProperty(ref address_Billing, value);
        }

        public string Entete_Billing
        {
            get => entete_Billing;
            set => SetProperty(ref entete_Billing, value);
        }

        public CustomerToList Customer_Delivery
        {
            get => customer_Delivery;
            set => SetProperty(ref customer_Delivery, value);
        }

        public AddressToList Address_Delivery
        {
            get => address_Delivery;
            set => SetProperty(ref address_Delivery, value);
        }

        public string Entete_Delivery
        {
            get => entete_Delivery;
            set => SetProperty(ref entete_Delivery, value);
        }

        /// <summary>
        /// IsNotEditable derives from State, so a change notification for it is raised alongside
        /// State's own, and only when the value actually changes.
        /// </summary>
        public QuotationState State
        {
            get => _state;
            set
            {
                if (SetProperty(ref _state, value))
                {
                    OnPropertyChanged(nameof(IsNotEditable));
                }
            }
        }

        /// <summary>
        /// LINQ Min over nullable dates skips nulls: with MontageDebut null and ManifestationDebut
        /// set, the result is ManifestationDebut; with both null it is null.
        /// </summary>
        public DateTime? DateBegin
        {
            get
            {
                List<DateTime?> dates = new()
                {
                    MontageDebut,
                    ManifestationDebut,
                };
                return dates.Min();
            }
        }

        /// <summary>
        /// Same rule as DateBegin with Max: the later of ManifestationFin and DemontageFin,
        /// ignoring whichever is null.
        /// </summary>
        public DateTime? DateEnd
        {
            get
            {
                List<DateTime?> dates = new()
                {
                    ManifestationFin,
                    DemontageFin,
                };
                return dates.Max();
            }
        }

        #endregion Props

        #region Props calculées

        /// <summary>
        /// Any state other than Draft locks the quotation.
        /// </summary>
        public bool IsNotEditable
        {
            get => State != QuotationState.Draft;
        }

        /// <summary>
        /// A new list also notifies the four filtered views, because they are recomputed from this
        /// list on each read.
        /// </summary>
        public List<TotalLineToPrint> TotalLines
        {
            get => _totalLines;
            set
            {
                if(SetProperty(ref _totalLines, value))
                {
                    OnPropertyChanged(nameof(TotalLines_Options));
                    OnPropertyChanged(nameof(TotalLines_Discount));
                    OnPropertyChanged(nameof(TotalLines_VAT));
                    OnPropertyChanged(nameof(TotalLines_Total));
                }
            }
        }

        /// <summary>
        /// False when TotalLines is null or has no discount rows; the null-conditional plus "==
        /// true" turns null into false.
        /// </summary>
        public bool HasDiscount
        {
            get => TotalLines_Discount?.Any() == true;
        }

        /// <summary>
        /// Each read builds a new list; null when TotalLines is null. The option, VAT and total
        /// views below follow the same pattern with their own flag.
        /// </summary>
        public IReadOnlyList<TotalLineToPrint> TotalLines_Discount
        {
            get => TotalLines?.Where(o => o.IsDiscount)?.ToList();
        }

        public bool HasOptions
        {
            get => TotalLines_Options?.Any() == true;
        }

        public IReadOnlyList<TotalLineToPrint> TotalLines_Options
        {
            get => TotalLines?.Where(o => o.IsOption)?.ToList();
        }

        public bool HasVAT
        {
            get => TotalLines_VAT?.Any() == true;
        }

        public IReadOnlyList<TotalLineToPrint> TotalLines_VAT
        {
            get => TotalLines?.Where(o => o.IsVAT)?.ToList();
        }

        public IReadOnlyList<TotalLineToPrint> TotalLines_Total
        {
            get => TotalLines?.Where(o => o.IsTotal)?.ToList();
        }

        /// <summary>
        /// Assigning a new collection subscribes to its CollectionChanged event and to every
        /// existing line's PropertyChanged. It also refreshes each line's own figures before the
        /// document totals are recomputed. Assigning the same instance again does nothing.
        /// </summary>
        public ObservableCollection<BQuotationLineToEdit> QuotationLines
        {
            get => _quotationLines;
            set
            {
                if (_quotationLines != value)
                {
                    if (_quotationLines != null)
                    {
                        // Unhooking the old collection stops its later additions or removals from
                        // triggering recalculation on this quotation.
                        _quotationLines.CollectionChanged -= QuotationLines_CollectionChanged;
                    }
                    SetProperty(ref _quotationLines, value);

                    if (_quotationLines != null)
                    {
                        _quotationLines.CollectionChanged += QuotationLines_CollectionChanged;
                        _quotationLines.ForEach(o => o.PropertyChanged += QuotationLines_PropertyChanged);
                        // Line-level figures are refreshed first so that ResfreshCalculs below
                        // sums up-to-date line amounts.
                        _quotationLines.ForEach(o => o.ResfreshLineCalculs());
                    }

                    // Runs even when the new value is null, in which case the level walk is
                    // skipped and the calculator receives a null sequence.
                    ResfreshCalculs();
                }
            }
        }

        /// <summary>
        /// Keeps per-line subscriptions in step with the collection: removed lines are unhooked and
        /// added lines hooked. Every action, including ones not matched here, ends with a full
        /// recalculation.
        /// </summary>
        private void QuotationLines_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                if (e.OldItems != null)
                {
                    foreach (BQuotationLineToEdit item in e.OldItems)
                    {
                        item.PropertyChanged -= new PropertyChangedEventHandler(QuotationLines_PropertyChanged);
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Add)
            {
                if (e.NewItems != null)
                {
                    foreach (BQuotationLineToEdit item in e.NewItems)
                    {
                        item.PropertyChanged += new PropertyChangedEventHandler(QuotationLines_PropertyChanged);
                    }
                }
            }

            ResfreshCalculs();
        }

        /// <summary>
        /// Raised with the line as sender when a line flagged IsNomenclatureSimulation changes its
        /// TotalHT, so listeners can recompute margins that depend on it.
        /// </summary>
        public event EventHandler MustRecalculateNomenclaturesSimulationsMarginsEvent;

        /// <summary>
        /// Any line property change other than IsIncludedInTotal triggers a full recalculation.
        /// ResfreshCalculs itself assigns IsIncludedInTotal while walking the lines, so reacting to
        /// that name would restart the recalculation from inside itself.
        /// </summary>
        private void QuotationLines_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(BQuotationLineToEdit.IsIncludedInTotal))
            {
                ResfreshCalculs();
            }
            // Independent of the recalculation above: a TotalHT change on a nomenclature
            // simulation line both recomputes totals and raises the margin event.
            if (e.PropertyName == nameof(BQuotationLineToEdit.TotalHT))
            {
                if (sender is BQuotationLineToEdit lineToEdit && lineToEdit.IsNomenclatureSimulation)
                {
                    MustRecalculateNomenclaturesSimulationsMarginsEvent?.Invoke(sender, e);
                }
            }
        }

        /// <summary>
        /// Same subscription scheme as QuotationLines, minus the per-item refresh. Assigning or
        /// changing the attached files also re-runs ResfreshCalculs.
        /// </summary>
        public ObservableCollection<BQuotationAppFileToEdit> QuotationAppFiles
        {
            get => _quotationAppFiles;
            set
            {
                if (_quotationAppFiles != value)
                {
                    if (_quotationAppFiles != null)
                    {
                        _quotationAppFiles.CollectionChanged -= QuotationAppFiles_CollectionChanged;
                    }
                    SetProperty(ref _quotationAppFiles, value);

                    if (_quotationAppFiles != null)
                    {
                        _quotationAppFiles.CollectionChanged += QuotationAppFiles_CollectionChanged;
                        _quotationAppFiles.ForEach(o => o.PropertyChanged += QuotationAppFiles_PropertyChanged);
                    }

                    ResfreshCalculs();
                }
            }
        }

        /// <summary>
        /// Mirrors the line handler: hooks added files, unhooks removed ones, then recalculates.
        /// </summary>
        private void QuotationAppFiles_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                if (e.OldItems != null)
                {
                    foreach (BQuotationAppFileToEdit item in e.OldItems)
                    {
                        item.PropertyChanged -= new PropertyChangedEventHandler(QuotationAppFiles_PropertyChanged);
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Add)
            {
                if (e.NewItems != null)
                {
                    foreach (BQuotationAppFileToEdit item in e.NewItems)
                    {
                        item.PropertyChanged += new PropertyChangedEventHandler(QuotationAppFiles_PropertyChanged);
                    }
                }
            }

            ResfreshCalculs();
        }

        private void QuotationAppFiles_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            return;
        }

        /// <summary>
        /// Same subscription scheme as QuotationAppFiles for the specific attached files.
        /// </summary>
        public ObservableCollection<BQuotationSpecificAppFileToEdit> QuotationSpecificAppFiles
        {
            get => _quotationSpecificAppFiles;
            set
            {
                if (_quotationSpecificAppFiles != value)
                {
                    if (_quotationSpecificAppFiles != null)
                    {
                        _quotationSpecificAppFiles.CollectionChanged -= QuotationSpecificAppFiles_CollectionChanged;
                    }
                    SetProperty(ref _quotationSpecificAppFiles, value);

                    if (_quotationSpecificAppFiles != null)
                    {
                        _quotationSpecificAppFiles.CollectionChanged += QuotationSpecificAppFiles_CollectionChanged;
                        _quotationSpecificAppFiles.ForEach(o => o.PropertyChanged += QuotationSpecificAppFiles_PropertyChanged);
                    }

                    ResfreshCalculs();
                }
            }
        }

        /// <summary>
        /// Mirrors the other collection handlers: hooks added items, unhooks removed ones, then
        /// recalculates.
        /// </summary>
        private void QuotationSpecificAppFiles_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                if (e.OldItems != null)
                {
                    foreach (BQuotationSpecificAppFileToEdit item in e.OldItems)
                    {
                        item.PropertyChanged -= new PropertyChangedEventHandler(QuotationSpecificAppFiles_PropertyChanged);
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Add)
            {
                if (e.NewItems != null)
                {
                    foreach (BQuotationSpecificAppFileToEdit item in e.NewItems)
                    {
                        item.PropertyChanged += new PropertyChangedEventHandler(QuotationSpecificAppFiles_PropertyChanged);
                    }
                }
            }

            ResfreshCalculs();
        }

        private void QuotationSpecificAppFiles_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            return;
        }

        #endregion

        #region Méthode privées

        /// <summary>
        /// Each flag rebuilds only its own header. Each role uses its own contact field:
        /// ContactForQuotation for the contractor, ContactForBilling and ContactForDelivery for the
        /// others. A missing customer or address simply drops that part of the header.
        /// </summary>
        public void SetCustomerInfos(bool forContractor = false, bool forBilling = false, bool forDelivery = false)
        {
            if (forContractor)
            {
                Entete_Contractor = GetEntete(Customer_Contractor?.DisplayedName, Customer_Contractor?.ContactForQuotation, Address_Contractor?.DisplayedAddress);
            }
            if (forBilling)
            {
                Entete_Billing = GetEntete(Customer_Billing?.DisplayedName, Customer_Billing?.ContactForBilling, Address_Billing?.DisplayedAddress);
            }
            if (forDelivery)
            {
                Entete_Delivery = GetEntete(Customer_Delivery?.DisplayedName, Customer_Delivery?.ContactForDelivery, Address_Delivery?.DisplayedAddress);
            }
        }

        /// <summary>
        /// Appends each non-blank part followed by a newline, in the order name, "À l'attention de"
        /// contact, address. Example: name "X", blank contact, address "Y" gives "X", newline, "Y",
        /// newline. All three blank gives an empty string.
        /// </summary>
        private static string GetEntete(string customerName, string customerContact, string customerAddress)
        {
            string header = string.Empty;
            if (!string.IsNullOrWhiteSpace(customerName))
            {
                header = $"{customerName}{Environment.NewLine}";
            }
            if (!string.IsNullOrWhiteSpace(customerContact))
            {
                header += $"À l'attention de {customerContact}{Environment.NewLine}";
            }
            if (!string.IsNullOrWhiteSpace(customerAddress))
            {
                header += $"{customerAddress}{Environment.NewLine}";
            }
            return header;
        }

        /// <summary>
        /// Public so callers can force a recalculation; it is also called from every collection and
        /// line change handler above.
        /// </summary>
        public void ResfreshCalculs()
        {
            if (QuotationLines != null)
            {
                #region Jump Subtotal Calculs

                // Each list is a stack of levels seen so far in document order. subTotalLevels
                // marks optional lines whose deeper children are excluded from the total.
                // grossTotalLevels marks selected optional lines whose deeper children count as
                // part of an option.
                List<short> subTotalLevels = new();
                List<short> grossTotalLevels = new();
                foreach (var line in QuotationLines)
                {
                    if (line != null)
                    {
                        // Lines without a level are skipped and keep whatever inclusion flags they
                        // already had.
                        if (line.LineLevel.HasValue)
                        {
                            // A line deeper than an open subtotal level is a child of an optional
                            // line, so it is left out of the total and its option flag is not
                            // touched.
                            if (subTotalLevels.Any(o => o < line.LineLevel))
                            {
                                line.IsIncludedInTotal = false;
                            }
                            else
                            {
                                // Reaching this level or shallower closes any subtotal scope
                                // opened at the same or a deeper level.
                                subTotalLevels.RemoveAll(o => o >= line.LineLevel);

                                // Inside a selected option's scope, the line counts toward
                                // options. Any optional line found here opens a subtotal scope for
                                // its own children, selected or not.
                                if (grossTotalLevels.Any(o => o < line.LineLevel))
                                {
                                    line.IsIncludedInOption = true;
                                    if (line.IsOptional && !line.IsOptionalSelected)
                                    {
                                        subTotalLevels.Add(line.LineLevel.Value);
                                        line.IsIncludedInTotal = false;
                                    }
                                    else if (line.IsOptional && line.IsOptionalSelected)
                                    {
                                        subTotalLevels.Add(line.LineLevel.Value);
                                        line.IsIncludedInTotal = true;
                                    }
                                    else
                                    {
                                        line.IsIncludedInTotal = true;
                                    }
                                }
                                else
                                {
                                    // Outside every option scope, and any option scope at this
                                    // level or deeper is now closed.
                                    line.IsIncludedInOption = false;

                                    grossTotalLevels.RemoveAll(o => o >= line.LineLevel);

                                    // Example with levels A1 (optional, selected), B2, C2
                                    // (optional, unselected), D3, E1. A opens gross level 1 and is
                                    // included. B is an option line and is included. C is an
                                    // option line, excluded, and opens subtotal level 2. D is
                                    // excluded as C's child. E closes both scopes and is included.
                                    if (line.IsOptional && !line.IsOptionalSelected)
                                    {
                                        subTotalLevels.Add(line.LineLevel.Value);
                                        line.IsIncludedInTotal = false;
                                    }
                                    else if (line.IsOptional && line.IsOptionalSelected)
                                    {
                                        grossTotalLevels.Add(line.LineLevel.Value);
                                        line.IsIncludedInTotal = true;
                                    }
                                    else
                                    {
                                        line.IsIncludedInTotal = true;
                                    }
                                }
                            }
                        }
                    }
                }

                #endregion
            }

            // The inclusion flags are all set before the lines are converted here. When
            // QuotationLines is null the calculator receives null.
            DocumentCalculsResult calculs = DocumentsCalculs.GetDocumentCalculs(QuotationLines?.Select(o => o.ToDocumentLineForCalculs()));
            // When the calculator returns null, the totals and TotalLines keep their previous
            // values.
            if (calculs != null)
            {
                TotalHT = calculs.TotalHT;
                TotalVAT = calculs.TotalTVA;
                TotalTTC = calculs.TotalTTC;

                List<TotalLineToPrint> totalLines = new();

                // Three option rows: total without options, selected options, and unselected
                // options in italics.
                if (calculs.HasOptions)
                {
                    totalLines.Add(new TotalLineToPrint()
                    {
                        IsOption = true,
                        Designation = "Hors options :",
                        Amount = calculs.TotalHTHorsOptions
                    });
                    totalLines.Add(new TotalLineToPrint()
                    {
                        IsOption = true,
                        Designation = "Options sélectionnées :",
                        Amount = calculs.TotalHTOptionsSelectionees
                    });
                    totalLines.Add(new TotalLineToPrint()
                    {
                        IsOption = true,
                        Designation = "Options non sélectionnées :",
                        Amount = calculs.TotalHTOptionsNonSelectionees,
                        IsItalic = true
                    });
                }

                // Discount rows: HT before discounts, total of discounts, and the ratio between
                // them shown as a percentage.
                if (calculs.HasRemises)
                {
                    totalLines.Add(new TotalLineToPrint()
                    {
                        IsDiscount = true,
                        Designation = "Total HT avant remises :",
                        Amount = calculs.TotalHTAvantRemises
                    });
                    totalLines.Add(new TotalLineToPrint()
                    {
                        IsDiscount = true,
                        Designation = "Total HT des remises :",
                        Amount = calculs.TotalHTRemises
                    });
                    // The ratio is rounded to five decimals and null when the discount is null or
                    // the pre-discount total is null or zero, which avoids dividing by zero.
                    // Example: 150 discount on 1000 gives 0.15, shown as 15 % through the "P"
                    // format.
                    totalLines.Add(new TotalLineToPrint()
                    {
                        IsDiscount = true,
                        Designation = "soit une remise de :",
                        StringFormat = "P",
                        Amount = calculs.TotalHTRemises is not null && calculs.TotalHTAvantRemises > 0 ? Math.Round(calculs.TotalHTRemises.Value / calculs.TotalHTAvantRemises.Value, 5) : null,
                        IsItalic = true
                    });
                }

                // One row per VAT rate: the HT base as currency and the rate through a custom "%"
                // format that multiplies by 100, so a rate of 0.2 prints as "20 %". The row amount
                // is that rate's VAT.
                if (calculs.VATCalculs != null)
                {
                    foreach (var vatCalcul in calculs.VATCalculs)
                    {
                        totalLines.Add(new TotalLineToPrint()
                        {
                            IsVAT = true,
                            Designation = $"{vatCalcul.AmountHT:C} à {vatCalcul.Rate.ToString("#.## %")} :",
                            Amount = vatCalcul.AmountVAT
                        });
                    }
                }

                // The three total rows use font size 14; HT and TTC are bold and TVA is not. They
                // are always appended, even when no option, discount or VAT rows exist.
                totalLines.Add(new TotalLineToPrint()
                {
                    IsTotal = true,
                    Designation = "Total HT :",
                    Amount = calculs.TotalHT,
                    FontSize = 14,
                    IsBold = true
                });
                totalLines.Add(new TotalLineToPrint()
                {
                    IsTotal = true,
                    Designation = "Total TVA :",
                    Amount = calculs.TotalTVA,
                    FontSize = 14
                });
                totalLines.Add(new TotalLineToPrint()
                {
                    IsTotal = true,
                    Designation = "Total TTC :",
                    Amount = calculs.TotalTTC,
                    FontSize = 14,
                    IsBold = true
                });

                // A new list instance each time, so the TotalLines setter sees a change and
                // notifies the filtered views.
                TotalLines = totalLines;
            }
        }

        #endregion
    }
}
