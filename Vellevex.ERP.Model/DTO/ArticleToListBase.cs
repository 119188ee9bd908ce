/*
 * Base article row shared by the kit, nomenclature and search rows, carrying stock quantities,
 * category, price and unit, and composing display strings from them.
 */
using System.ComponentModel.DataAnnotations;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO
{
    public class ArticleToListBase : ObjectWithId
    {
        public bool IsActive { get; set; }

        public string? Code { get; set; }

        public string? Name { get; set; }

        public string? Designation { get; set; }

        public decimal? StoreTotalQuantity { get; set; }

        public decimal? StoreCurrentQuantity { get; set; }

        public decimal? StoreAlertQuantity { get; set; }

        /// <summary>
        /// Shows current over total with nulls as 0 and up to two decimals, so 3 and 12.50 give "3
        /// / 12.5" in a dot-decimal culture.
        /// </summary>
        public string StoreQuantityDisplay => $"{StoreCurrentQuantity ?? 0:0.##} / {StoreTotalQuantity ?? 0:0.##}";

        public UnitType? UnitType { get; set; }

        public ArticleCategoryToList? ArticleCategory { get; set; }

        public decimal? UnitPrice { get; set; }

        public string? Unity { get; set; }

        public string? AccountingCode { get; set; }

        /// <summary>
        /// The category title is prefixed directly with no separator; a null category leaves just
        /// Name.
        /// </summary>
        public string FullName => this.ArticleCategory?.Intitule + Name;

        /// <summary>
        /// The "c" format uses the current culture's currency; a null price formats as empty and
        /// Trim removes the leading space, leaving only Unity.
        /// </summary>
        public string UnitPriceDisplay => $"{UnitPrice:c} {Unity}".Trim();
    }
}
