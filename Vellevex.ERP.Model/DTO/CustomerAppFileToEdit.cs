/*
 * Extends the base file metadata with a CustomerId link and an Order value.
 */
namespace Vellevex.ERP.Model.DTO
{
    public class CustomerAppFileToEdit : AppFileToEdit
    {
        public int? CustomerId { get; set; }
        public int? Order { get; set; }
    }
}
