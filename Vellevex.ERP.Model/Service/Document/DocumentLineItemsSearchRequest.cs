/*
 * Line item search filters: active state, article category ids, and an availability check with
 * optional begin and end dates, on top of the base text, paging and sorting fields.
 */
using System;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.Service.Document
{
	public class DocumentLineItemsSearchRequest : BaseSearchRequest
	{
		public Boolean? IsActive { get; set; }

		public int[] ArticlesCategoriesIds { get; set; }

		public bool Availability_Check { get; set; }
		public DateTime? Availability_DateBegin { get; set; }
		public DateTime? Availability_DateEnd { get; set; }
	}
}
