/*
 * Editable article record: active flag, code, name, designation, StoreAlertQuantity, category
 * link, unit price, unit and accounting code. Id and the decimals are nullable, so each may be
 * absent.
 */
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO
{
    public class ArticleToEdit
    {
        public int? Id { get; set; }
        public bool IsActive { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Designation { get; set; }
        public decimal? StoreAlertQuantity { get; set; }
        public int? ArticleCategoryId { get; set; }
        public decimal? UnitPrice { get; set; }
        public string Unity { get; set; }
        public string AccountingCode { get; set; }
    }
}
