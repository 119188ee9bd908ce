/*
 * Export search filters that add an optional begin date and end date to the base search fields.
 */
using System;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Document
{
	public class ExportsSearchRequest : BaseSearchRequest
	{
		public DateTime? DateBegin { get; set; }
		public DateTime? DateEnd { get; set; }
	}
}
