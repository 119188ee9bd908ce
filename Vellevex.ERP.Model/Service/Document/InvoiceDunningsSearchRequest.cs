/*
 * Request naming, by id, the invoice whose dunnings are listed.
 */
using System;


namespace Vellevex.ERP.Model.Service.Document
{
	public class InvoiceDunningsSearchRequest
	{
        public Int32 InvoiceId { get; set; }
	}
}
