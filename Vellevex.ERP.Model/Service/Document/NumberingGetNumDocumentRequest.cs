/*
 * Request for a document number, with an optional document type and date plus the Previsualise
 * flag.
 */
using Vellevex.ERP.Model.Enum;
using System;

namespace Vellevex.ERP.Model.Service.Document
{
	public class NumberingGetNumDocumentRequest
    {
        public DocumentType? DocumentType { get; set; }
        public DateTime? DocumentDate { get; set; }
        public Boolean Previsualise { get; set; }
    }
}
