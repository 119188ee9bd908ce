/*
 * A nullable VAT rate and whether it is the default.
 */
namespace Vellevex.ERP.Model.DTO
{
    public class ValueAddedTaxRateToEdit
    {
        public int? Id { get; set; }
        public decimal? Rate { get; set; }
        public bool IsDefault { get; set; }
    }
}
