/*
 * Line item for a document, built from an article search row, a kit or a nomenclature, recording
 * which by filling the matching source id. The named-argument constructor defaults Designation to
 * the name, and the three source constructors map each source's fields onto it. Kind flags and
 * availability checks are derived from which ids are set. Equality compares ArticleId,
 * NomenclatureSimulationId, KitId and the text and price fields.
 */
using System.ComponentModel.DataAnnotations;

namespace Vellevex.ERP.Model.DTO
{
    public class DocumentLineItemToList : ObjectWithId, IEquatable<DocumentLineItemToList?>
    {
        public DocumentLineItemToList()
        {
        }

        public DocumentLineItemToList(int? articleId = null, int? kitId = null, int? nomenclatureId = null, int? nomenclatureSimulationId = null, string? lineCode = null, string? name = null, string? designation = null, string? unity = null, decimal? unitPrice = null)
        {
            // Id
            ArticleId = articleId;
            KitId = kitId;
            NomenclatureId = nomenclatureId;
            NomenclatureSimulationId = nomenclatureSimulationId;
            // Name
            LineCode = lineCode;
            Name = name;
            // A null designation falls back to name, so a line built from only a name shows it in
            // both fields.
            Designation = designation ?? name;
            Unity = unity;
            UnitPrice = unitPrice;
        }

        /// <summary>
        /// Article rows give their code as LineCode and bring Unity and UnitPrice; the kit and
        /// nomenclature constructors leave both of those null.
        /// </summary>
        public DocumentLineItemToList(ArticleSearchToList item) :
            this(articleId: item.Id, kitId: null, nomenclatureId: null, nomenclatureSimulationId: null, lineCode: item.Code, name: item.Name, designation: item.Designation, unity: item.Unity, unitPrice: item.UnitPrice)
        {
        }

        /// <summary>
        /// A kit uses its nomenclature's name as LineCode, which is null when the kit has no
        /// nomenclature.
        /// </summary>
        public DocumentLineItemToList(KitToList item) :
            this(articleId: null, kitId: item.Id, nomenclatureId: null, nomenclatureSimulationId: null, lineCode: item.Nomenclature?.Name, name: item.Name, designation: item.Designation, unity: null, unitPrice: null)
        {
        }

        /// <summary>
        /// The nomenclature's name fills both LineCode and Name.
        /// </summary>
        public DocumentLineItemToList(NomenclatureToList item) :
            this(articleId: null, kitId: null, nomenclatureId: item.Id, nomenclatureSimulationId: null, lineCode: item.Name, name: item.Name, designation: item.Designation, unity: null, unitPrice: null)
        {
        }

        public int? ArticleId { get; set; }

        public int? NomenclatureSimulationId { get; set; }

        public int? NomenclatureId { get; set; }

        public int? KitId { get; set; }

        public string? LineCode { get; set; }

        public string? Name { get; set; }

        public string? Designation { get; set; }

        public string? Unity { get; set; }

        public decimal? UnitPrice { get; set; }


        public bool IsArticle => ArticleId.HasValue;
        public bool IsKit => KitId.HasValue;
        public bool IsNomenclatureSimulation => NomenclatureSimulationId.HasValue;
        /// <summary>
        /// A line with both NomenclatureId and KitId counts as a kit, not as a nomenclature.
        /// </summary>
        public bool IsNomenclature => NomenclatureId.HasValue && !KitId.HasValue;


        public int? Nomenclature_KitsTotalQuantity { get; set; }
        public int? Nomenclature_KitsAvailability_Quantity { get; set; }

        /// <summary>
        /// For nomenclature lines, true only when both dates are set and both kit counts are above
        /// zero; every other line gets false, never null.
        /// </summary>
        public bool? Nomenclature_HasAvailability => IsNomenclature ?
            Availability_DateBegin != null
            && Availability_DateEnd != null
            && Nomenclature_KitsTotalQuantity != null && Nomenclature_KitsTotalQuantity.Value > 0
            && Nomenclature_KitsAvailability_Quantity != null && Nomenclature_KitsAvailability_Quantity.Value > 0 : false;

        /// <summary>
        /// For kit lines, needs both dates plus Kit_IsAvailable; every other line gets false.
        /// </summary>
        public bool? Kit_HasAvailability => IsKit ?
            Availability_DateBegin != null
            && Availability_DateEnd != null
            && Kit_IsAvailable : false;

        public bool Kit_IsAvailable { get; set; }

        public DateTime? Availability_DateBegin { get; set; }
        public DateTime? Availability_DateEnd { get; set; }
        /// <summary>
        /// True when either check passes; a line with both ids is tested only as a kit, since
        /// IsNomenclature is then false.
        /// </summary>
        public bool HasAvailability => Nomenclature_HasAvailability == true ? true : Kit_HasAvailability == true;


        public override bool Equals(object? obj)
        {
            return Equals(obj as DocumentLineItemToList);
        }

        public bool Equals(DocumentLineItemToList? other)
        {
            // NomenclatureId and the availability fields are not compared, so two lines differing
            // only in those are equal.
            return other != null &&
                   this.ArticleId == other.ArticleId &&
                   this.NomenclatureSimulationId == other.NomenclatureSimulationId &&
                   this.KitId == other.KitId &&
                   this.LineCode == other.LineCode &&
                   this.Name == other.Name &&
                   this.Designation == other.Designation &&
                   this.Unity == other.Unity &&
                   this.UnitPrice == other.UnitPrice;
        }

        public override int GetHashCode()
        {
            // Hashes a subset of the fields Equals compares, leaving out Unity and UnitPrice, so
            // equal items still share a hash.
            return HashCode.Combine(ArticleId, NomenclatureSimulationId, KitId, LineCode, Name, Designation);
        }

        public static bool operator ==(DocumentLineItemToList? left, DocumentLineItemToList? right)
        {
            // EqualityComparer.Default handles a null on either side before calling the typed
            // Equals, so two null references compare equal.
            return EqualityComparer<DocumentLineItemToList?>.Default.Equals(left, right);
        }

        public static bool operator !=(DocumentLineItemToList? left, DocumentLineItemToList? right)
        {
            return !(left == right);
        }
    }
}
