/*
 * Numbering result giving the counter value, the counter initialisation mode, the number format
 * and a fiscal year start date, each of them optional; it has no error list.
 */
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Enum;
using System;

namespace Vellevex.ERP.Model.Service.Document
{
	public class NumberingGetNumDocumentResponse
    {
        public Int32? CounterValue { get; set; }
        public CounterInitialisationMode? CounterInitialisationMode { get; set; }
        public string NumberFormat { get; set; }
        public DateTime? FiscalYearStartDate { get; set; }
	}
}
