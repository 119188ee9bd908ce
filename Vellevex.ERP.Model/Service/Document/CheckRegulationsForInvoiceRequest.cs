/*
 * Request naming, by optional id, the invoice whose regulations are checked.
 */
using Vellevex.ERP.Model.DTO;
using System;

namespace Vellevex.ERP.Model.Service.Document
{
	public class CheckRegulationsForInvoiceRequest
	{
		public Int32? InvoiceId { get; set; }
	}
}
