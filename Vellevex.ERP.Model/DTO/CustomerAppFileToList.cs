/*
 * File row tied to a customer, adding the customer id and a sort order to the base file fields.
 */
using System.ComponentModel.DataAnnotations;

namespace Vellevex.ERP.Model.DTO
{
    public class CustomerAppFileToList : AppFileToList
    {
        public int? CustomerId { get; set; }
        public int? Order { get; set; }
    }
}
