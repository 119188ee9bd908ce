/*
 * Observable link between an invoice and an app file with a merge flag; either id may be null.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Vellevex.ERP.UI.Shared.Model {
    public partial class BInvoiceAppFileToEdit : ObservableObject {

        [ObservableProperty]
        private int? invoiceId;

        [ObservableProperty]
        private int? appFileId;

        [ObservableProperty]
        private bool isMerged;
    }
}
