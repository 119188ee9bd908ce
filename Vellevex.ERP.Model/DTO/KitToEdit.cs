/*
 * Editable kit built on a nomenclature, given in list form, with a name, designation, optional
 * KitState, color, and its articles, each with an order.
 */
using System.Collections.Generic;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO
{
    public class KitToEdit
    {
        public int? Id { get; set; }
        public NomenclatureToList Nomenclature { get; set; }
        public bool IsActive { get; set; }
        public string Name { get; set; }
        public string Designation { get; set; }
        public KitState? State { get; set; }
        public string Color { get; set; }
        public List<ArticleInKitToEdit> ArticlesInKit { get; set; }
    }
}
