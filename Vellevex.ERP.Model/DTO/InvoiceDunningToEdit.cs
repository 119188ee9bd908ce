/*
 * One dunning applied to an invoice: the level settings used, its own Text1 and Text2, a linked
 * file id and a sending date.
 */
using System;

namespace Vellevex.ERP.Model.DTO
{
    public class InvoiceDunningToEdit
    {
        public InvoiceDunningSettingsToList InvoiceDunningSettings { get; set; }
        public int? InvoiceId { get; set; }
        public string Text1 { get; set; }
        public string Text2 { get; set; }
        public int? AppFileId { get; set; }
        public DateTime? SendingDate { get; set; }
    }
}
