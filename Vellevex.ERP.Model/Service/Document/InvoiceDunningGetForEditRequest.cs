/*
 * Request naming an invoice and a dunning settings record, both by optional ids.
 */
using Vellevex.ERP.Model.DTO;
using System;

namespace Vellevex.ERP.Model.Service.Document
{
	public class InvoiceDunningGetForEditRequest
	{
		public Int32? InvoiceId { get; set; }

		public Int32? InvoiceDunningSettingsId { get; set; }
	}
}
