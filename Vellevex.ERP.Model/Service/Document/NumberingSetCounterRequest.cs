/*
 * Request setting a numbering counter, chosen by optional document type and date, to an optional
 * new value.
 */
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Enum;
using System;

namespace Vellevex.ERP.Model.Service.Document
{
	public class NumberingSetCounterRequest
    {
        public DocumentType? DocumentType { get; set; }

        public DateTime? DocumentDate { get; set; }

        public Int32? CounterValueToSet { get; set; }
	}
}
