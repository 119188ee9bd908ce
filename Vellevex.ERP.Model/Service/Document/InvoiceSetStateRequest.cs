/*
 * Request changing the state of the invoice named by Id, with an optional date for the new state.
 */
using System;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.Service.Document
{
	public class InvoiceSetStateRequest : BaseGetByIdRequest
	{
		public InvoiceState NewState { get; set; }
        public DateTime? NewStateDate { get; set; }
	}
}
