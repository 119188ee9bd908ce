/*
 * Invoice generation result: the saved id, errors, the produced report bytes and the new invoice
 * number.
 */
using System;
using Vellevex.ERP.Model.Service.Base;


namespace Vellevex.ERP.Model.Service.Document
{


	public class InvoiceGenerateResponse : BaseSaveResponse
	{
		public Byte[] OriginalReportData { get; set; }
        public String NewInvoiceNumber { get; set; }
    }
}
