/*
 * Customer category row with a title, an active flag and the Ech_DaysCount and Ech_EndOfMonth
 * settings.
 */
using System.ComponentModel.DataAnnotations;

namespace Vellevex.ERP.Model.DTO
{
    public class CustomerCategoryToList : ObjectWithId
    {
        public string? Intitule { get; set; }
        public int? Ech_DaysCount { get; set; }
        public bool? Ech_EndOfMonth { get; set; }
        public bool IsActive { get; set; }
    }
}
