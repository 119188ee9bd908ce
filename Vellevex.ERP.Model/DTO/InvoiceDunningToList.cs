/*
 * One dunning record sent for an invoice, with its level, title, file and sending date.
 */
using System;

namespace Vellevex.ERP.Model.DTO
{
    public class InvoiceDunningToList
    {
        public int? InvoiceId { get; set; }
        public int? InvoiceDunningSettingsId { get; set; }
        public int? DunningLevel { get; set; }
        public string Title { get; set; }
        public int? AppFileId { get; set; }
        public DateTime? SendingDate { get; set; }
    }

}
