/*
 * Editable customer category: Intitule, an active flag, and the Ech_DaysCount and Ech_EndOfMonth
 * settings, both optional.
 */
namespace Vellevex.ERP.Model.DTO
{
    public class CustomerCategoryToEdit
    {
        public int? Id { get; set; }
        public string Intitule { get; set; }
        public int? Ech_DaysCount { get; set; }
        public bool? Ech_EndOfMonth { get; set; }
        public bool IsActive { get; set; }
    }
}
