/*
 * Holds one equipment line of an event, tied to its quotation. It carries the nomenclature, the
 * alternate nomenclature, the kit and the article, each with its quantities, plus the kits
 * assigned to it. Color picks one display color from the kit or the nomenclature.
 */
using System.Collections.Generic;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO
{
    public class EvenementDetailToList : ObjectWithId
    {
        public int? QuotationId { get; set; }
        public int? NomenclatureId { get; set; }
        public int? NomenclatureTotalQty { get; set; }
        public string Nomenclature_Name { get; set; }
        public string Nomenclature_Color { get; set; }
        public int? AlternateNomenclatureId { get; set; }
        public int? AlternateNomenclatureTotalQty { get; set; }
        public string AlternateNomenclature_Name { get; set; }
        public string AlternateNomenclature_Color { get; set; }
        public int? KitId { get; set; }
        public string Kit_Name { get; set; }
        public string Kit_Color { get; set; }
        public decimal? KitUsagePercent { get; set; }
        public int? ArticleId { get; set; }
        public int? ArticleTotalQty { get; set; }
        public string Article_Name { get; set; }
        public decimal? Article_StoreTotalQuantity { get; set; }
        public decimal? Quantity { get; set; }

        /// <summary>
        /// The kit color wins whenever it is non-null, even if it is empty; otherwise the
        /// nomenclature color is used.
        /// </summary>
        public string Color { get => Kit_Color ?? Nomenclature_Color; }

        public List<KitInUseToEdit> AffectedKits { get; set; }
    }
}
