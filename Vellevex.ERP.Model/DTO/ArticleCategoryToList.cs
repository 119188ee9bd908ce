/*
 * Category row holding a title, an active flag and kit availability figures, from which it derives
 * whether kits are available.
 */
using System.ComponentModel.DataAnnotations;

namespace Vellevex.ERP.Model.DTO
{
    public class ArticleCategoryToList : ObjectWithId
    {
        public int? KitsTotalQuantity { get; set; }
        /// <summary>
        /// True only when both availability dates are set and both the total kit count and the
        /// available quantity are above zero; a total of 5 with quantity 0 gives false.
        /// </summary>
        public bool KitHasAvailability =>
            KitsAvailability_DateBegin != null
            && KitsAvailability_DateEnd != null
            && KitsTotalQuantity != null && KitsTotalQuantity.Value > 0
            && KitsAvailability_Quantity != null && KitsAvailability_Quantity.Value > 0;

        public int? KitsAvailability_Quantity { get; set; }
        public DateTime? KitsAvailability_DateBegin { get; set; }
        public DateTime? KitsAvailability_DateEnd { get; set; }
        public string? Intitule { get; set; }
        public bool IsActive { get; set; }
    }
}
