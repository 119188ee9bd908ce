/*
 * Model for an editable app file that adds default-use flags and an order, and allows merging only
 * for PDF files. The Extension setter hides the base one: it refreshes IsMergedPossible and clears
 * a stale merged default, though only when set through this type.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;

namespace Vellevex.ERP.UI.Shared.Model {
    public partial class BGeneralAppFileToEdit : BAppFileToEdit {

        public bool IsMergedPossible {
            get {
                // The check ignores case, so ".PDF" also qualifies; a null extension yields false.
                if(Extension != null && Extension.ToLower() == ".pdf") {
                    return true;
                }
                else {
                    return false;
                }
            }
        }

        public new string? Extension {
            get {
                return base.Extension;
            }
            set {
                base.Extension = value;
                OnPropertyChanged(nameof(IsMergedPossible));

                // For example, changing ".pdf" to ".docx" turns IsMergedDefault off.
                if(IsMergedPossible == false && IsMergedDefault == true) {
                    IsMergedDefault = false;
                }
            }
        }

        [ObservableProperty]
        private bool isQuotationDefault;

        [ObservableProperty]
        private bool isInvoiceDefault;

        [ObservableProperty]
        private bool isMergedDefault;

        [ObservableProperty]
        private int? order;
    }
}
