/*
 * Dialog form for a new dunning on one invoice. Preview asks the service for a preview report and
 * opens it as a PDF. Generate saves the dunning, keeps the returned id, reloads the invoice and
 * renders its PDF, then builds an Outlook mail file with the dunning texts as its body and the
 * invoice PDF attached, opens it and asks other views to reload invoices. The running state of
 * both commands drives IsEnabled and their CanExecute, and saving only sets the dialog Result to
 * true.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Media;
using CommunityToolkit.Mvvm.Input;
using HandyControl.Tools.Extension;
using Vellevex.ERP.Model.Service.Document;
using Vellevex.ERP.UI.Desktop.Shared.Messages;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Extensions;
using Vellevex.ERP.UI.Shared.Model;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Tools;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public partial class InvoiceDunningEditViewModel : FormViewModelBase<BInvoiceDunningToEdit>, IDialogResultable<object>
    {
        InvoiceToList invoice;

        #region Properties

        public override Geometry ViewGeometry => FindGeometry("Send");

        /// <summary>
        /// With a null Invoice the title reads "Nouvelle relance []".
        /// </summary>
        public override string ViewTitle => "Nouvelle relance [" + Invoice?.InvoiceNumber + "]";

        public override string ViewSubtitle => "Facture " + Invoice?.Customer_Billing_CustomerCode + " arrivée à échéance le " + Invoice?.DueDate?.ToShortDateString();

        /// <summary>
        /// The setter raises ViewTitle, which is built from the invoice number.
        /// </summary>
        public InvoiceToList Invoice
        {
            get => invoice; set
            {
                invoice = value;
                OnPropertyChanged(nameof(ViewTitle));
            }
        }

        /// <summary>
        /// The whole form is disabled while either command is running.
        /// </summary>
        public override bool IsEnabled => base.IsEnabled && !PreviewCommand.IsRunning && !GenerateCommand.IsRunning;

        public override object Result { get; set; }

        #endregion


        #region Methods
        public InvoiceDunningEditViewModel()
        {
            // Both commands feed Commands_PropertyChanged so that IsEnabled follows their running
            // state.
            PreviewCommand.PropertyChanged += Commands_PropertyChanged;
            GenerateCommand.PropertyChanged += Commands_PropertyChanged;
        }

        private void Commands_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Only IsRunning changes re-evaluate CanExecute, but every property change of either
            // command raises IsEnabled again.
            if (e.PropertyName == "IsRunning")
            {
                PreviewCommand.NotifyCanExecuteChanged();
                GenerateCommand.NotifyCanExecuteChanged();
            }
            OnPropertyChanged(nameof(IsEnabled));
        }

        protected override Task OnLoadedAsync()
        {
            GenerateCommand.NotifyCanExecuteChanged();
            PreviewCommand.NotifyCanExecuteChanged();
            return base.OnLoadedAsync();
        }

        protected override async Task<object> RefreshCoreAsync()
        {
            GenerateCommand.NotifyCanExecuteChanged();
            PreviewCommand.NotifyCanExecuteChanged();
            // Nothing is reloaded; only the command states are refreshed, and the result is null.
            return await Task.FromResult((object)null);
        }

        protected override async Task<BaseSaveResponse> SaveCoreAsync()
        {
            // Nothing is stored here: the dialog answers true, with an empty save response that
            // carries no id.
            Result = true;
            return await Task.FromResult(new EmptyBaseSaveResponse((int?)null));
        }

        private bool CanPreview() => ItemToEdit != null;

        [RelayCommand]
        private async Task PreviewAsync()
        {
            if (ItemToEdit != null)
            {
                var response = await _serviceManager.InvoiceDunningPrintPreviewAsync(ItemToEdit, DocumentPrintType.Preview);
                if (response != null)
                {
                    // Invoice "F100" with settings title "Rappel" gives "F100-Rappel-Preview"; a
                    // null invoice leaves a leading "-".
                    string reportFileName = Invoice?.InvoiceNumber + "-" + ItemToEdit.InvoiceDunningSettings?.Title + "-Preview";
                    if (response.ReportData != null)
                        CommonFileTools.OpenByteArrayAsPdfFile(reportFileName, response.ReportData);
                }
            }

        }
        private bool CanGenerate() => ItemToEdit != null;

        [RelayCommand(CanExecute = nameof(CanGenerate))]
        private async Task GenerateAsync(bool openEmail = true)
        {
            // Both ItemToEdit and Invoice must be set, otherwise nothing happens.
            if (ItemToEdit != null && Invoice != null)
            {
                var result = await _serviceManager.InvoiceDunningGenerateAsync(ItemToEdit);
                // The dunning report data is only checked for presence; the mail attaches the
                // invoice PDF, not the dunning report.
                if (result != null && result.OriginalReportData != null)
                {
                    // Keeps the saved id, so ItemToEdit now refers to the stored dunning.
                    ItemToEdit.Id = result.SavedItemId;
                    var invoice = await _serviceManager.InvoiceGetForEditAsync(Invoice.Id);
                    if (invoice != null)
                    {
                        var invoiceResult=await _serviceManager.InvoicePrintPreviewAsync(invoice,true);
                        if (invoiceResult != null && invoiceResult.ReportData != null)
                        {
                            string reportFileName = CreateInvoicepPdfFileName(invoice);
                            // The returned path becomes the only mail attachment.
                            string reportPath = CommonFileTools.CreateByteArrayAsPdfFile(reportFileName, invoiceResult.ReportData, false, false, true);
                            List<string> fileAttachments = new();
                            fileAttachments.Add(reportPath);
                            List<MailHelper.EmailInfo> emails = await SelectEmailAddressesAsync();
                            // The body is Text1 and Text2 joined by a newline; the message file is
                            // written to the temp folder and named after the PDF.
                            string emailFilePath = MailHelper.CreateOutlookMailMessage(Path.GetTempPath(), reportFileName, String.Concat(ItemToEdit.Text1, Environment.NewLine, ItemToEdit.Text2), emails, fileAttachments);
                            if (File.Exists(emailFilePath))
                                Process.Start(new ProcessStartInfo(emailFilePath) { UseShellExecute = true });
                            // Other views are asked to reload invoices, then this form refreshes
                            // its command states.
                            Messenger_SendMessage(new RequestRefreshInvoices());
                            await RefreshCommand.ExecuteAsync(null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Number "F100" with contractor "Client A" gives "Facture N° F100-Client A"; the
        /// contractor wins over the billing customer, and with neither present the title stays
        /// "Facture".
        /// </summary>
        private string CreateInvoicepPdfFileName(BInvoiceToEdit invoice)
        {
            string title = "Facture";
            if (!string.IsNullOrEmpty(invoice.InvoiceNumber))
                title = title + " N° " + invoice.InvoiceNumber;
            if (invoice?.Customer_Contractor != null)
                title = title + "-" + invoice.Customer_Contractor?.DisplayedName;
            else
            {
                if (invoice?.Customer_Billing != null)
                    title = title + "-" + invoice.Customer_Billing?.DisplayedName;
            }
            return title;
        }

        private async Task<List<MailHelper.EmailInfo>> SelectEmailAddressesAsync()
        {
            var emailList = new List<MailHelper.EmailInfo>();

            if (ItemToEdit != null && Invoice != null)
            {
                List<int> customerIds = [];
                // A missing billing customer id becomes 0 and is then filtered out, so the
                // overload receives an empty array.
                customerIds.Add(Invoice.CustomerId_Billing ?? 0);
                customerIds = customerIds.Where(o => o > 0).ToList();
                // Delegates to the SelectEmailAddressesAsync overload that takes customer ids.
                return await SelectEmailAddressesAsync(customerIds.ToArray());
            }

            // Without an item or an invoice, the mail gets no addresses.
            return emailList;
        }




        #endregion

    }
}
