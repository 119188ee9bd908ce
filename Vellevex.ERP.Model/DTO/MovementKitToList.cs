/*
 * One kit line in a stock movement, with its nomenclature details and a one-line summary.
 */
namespace Vellevex.ERP.Model.DTO
{
    public class MovementKitToList
    {
        public int? MovementId { get; set; }
        public int? KitId { get; set; }
        public bool KitIsActive { get; set; }
        public string KitName { get; set; }
        public string KitDesignation { get; set; }
        public string KitColor { get; set; }
        public int? NomenclatureId { get; set; }
        public bool NomenclatureIsActive { get; set; }
        public string NomenclatureName { get; set; }
        public string NomenclatureDesignation { get; set; }
        public string NomenclatureColor { get; set; }
        /// <summary>
        /// The summary is just the kit name; a null name gives an empty string, because appending
        /// null adds nothing.
        /// </summary>
        public string SummaryDisplay
        {
            get
            {
                string result = string.Empty;
                result += this.KitName;
                return result;
            }
        }
    }

}
