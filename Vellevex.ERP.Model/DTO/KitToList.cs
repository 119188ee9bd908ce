/*
 * Kit list row with its state description, its nomenclature and its availability window.
 * ColorToUse falls back from the kit's own color to the nomenclature's color.
 */
using System;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO
{
    public class KitToList : ObjectWithId
    {
        public bool IsActive { get; set; }
        public string Name { get; set; }
        public string Designation { get; set; }
        public KitState? State { get; set; }
        public string StateDisplay => State?.GetDescription();
        public string Color { get; set; }
        public string ColorToUse
        {
            get
            {
                // An empty or null kit color falls back to the nomenclature color, which is null
                // when there is no nomenclature.
                if (!String.IsNullOrEmpty(Color))
                    return Color;
                else
                    return this.Nomenclature?.Color;
            }
        }
        public NomenclatureToList Nomenclature { get; set; }
        public bool Availability_IsAvailable { get; set; }
        public DateTime? Availability_DateBegin { get; set; }
        public DateTime? Availability_DateEnd { get; set; }
    }
}
