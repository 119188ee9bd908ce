/*
 * Invoice search filters: a list of states, start and end bounds for the sending and due dates, an
 * optional export id, and a dunning flag, on top of the base search fields.
 */
using System;
using System.Collections.Generic;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.Service.Document
{
	public class InvoiceSearchRequest : BaseSearchRequest
	{
		public List<InvoiceState> States { get; set; }

		public DateTime? SendingDate_FilterStart { get; set; }
		public DateTime? SendingDate_FilterEnd { get; set; }
		public DateTime? DueDate_FilterStart { get; set; }
		public DateTime? DueDate_FilterEnd { get; set; }
		public Int32? ExportId { get; set; }
		/// <summary>
		/// Defaults to true, so it stays on unless a caller clears it.
		/// </summary>
		public bool HandleDunnings { get; set; } = true;
	}
}
