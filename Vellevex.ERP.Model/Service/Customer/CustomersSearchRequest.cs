/*
 * Customer search filters that add active state, explicit customer ids and category ids to the
 * base text, paging and sorting fields.
 */
using System;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;


namespace Vellevex.ERP.Model.Service.Customer
{
	public class CustomersSearchRequest : BaseSearchRequest
	{
		public Boolean? IsActive { get; set; }
		
		public Int32[] CustomersIds { get; set; }
		
		public Int32[] CategoriesIds { get; set; }
	}
}
