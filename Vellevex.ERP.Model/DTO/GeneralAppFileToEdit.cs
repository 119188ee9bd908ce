/*
 * File metadata plus an Order and the IsQuotationDefault, IsInvoiceDefault and IsMergedDefault
 * flags.
 */
namespace Vellevex.ERP.Model.DTO
{
    public class GeneralAppFileToEdit : AppFileToEdit
    {
        public bool IsQuotationDefault { get; set; }
        public bool IsInvoiceDefault { get; set; }
        public bool IsMergedDefault { get; set; }
        public int? Order { get; set; }
    }
}
