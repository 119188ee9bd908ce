/*
 * Search request for application files, limited to one customer by its integer id.
 */
using System;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;


namespace Vellevex.ERP.Model.Service.Customer
{
	public class CustomerAppFileSearchRequest : BaseSearchRequest
    {
        public Int32 CustomerId { get; set; }
    }
}
