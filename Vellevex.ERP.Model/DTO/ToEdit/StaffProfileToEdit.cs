/*
 * StaffProfileToEdit holds a profile's Intitule, active flag, UsableForArticle text and its hour
 * costs. Each StaffProfileCostToEdit gives one hour cost with its profile id and creation time.
 */
using System;
using System.Collections.Generic;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO
{
    public class StaffProfileToEdit
    {
        public int? Id { get; set; }
        public string Intitule { get; set; }
        public bool IsActive { get; set; }
        public string UsableForArticle { get; set; }
        public List<StaffProfileCostToEdit> ProfileCosts { get; set; }
    }

    public class StaffProfileCostToEdit
    {
        public int? StaffProfileId { get; set; }
        public decimal? HourCost { get; set; }
        public DateTime? CreatedDate { get; set; }
    }
}
