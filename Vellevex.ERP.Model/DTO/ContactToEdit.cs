/*
 * Editable contact person of a customer, linked by CustomerId, with an active flag, name,
 * function, phone, mobile and email.
 */
namespace Vellevex.ERP.Model.DTO
{
    public class ContactToEdit
    {
        public int? Id { get; set; }
        public int? CustomerId { get; set; }
        public bool IsActive { get; set; }
        public string Name { get; set; }
        public string Function { get; set; }
        public string Phone { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
    }
}
