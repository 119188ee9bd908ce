/*
 * Editable payment mode: designation, short name, a long Usage value, and flags for default,
 * active and UseRib.
 */
namespace Vellevex.ERP.Model.DTO
{
    public class PaymentModeToEdit
    {
        public int? Id { get; set; }
        public string Designation { get; set; }
        public string ShortName { get; set; }
        public long? Usage { get; set; }
        public bool IsDefault { get; set; }
        public bool IsActive { get; set; }
        public bool UseRib { get; set; }
    }
}
