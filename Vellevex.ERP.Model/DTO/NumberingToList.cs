/*
 * One numbering-scheme row: its title, the document type, the counter reset mode, the number
 * format and an optional start month for the fiscal year.
 */
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO;

public class NumberingToList : ObjectWithId {
	public string Title { get; set; }
	public DocumentType DocumentType { get; set; }
	public CounterInitialisationMode CounterInitialisationMode { get; set; }
	public string NumberFormat { get; set; }
	public int? FiscalYearStartMonth { get; set; }
}
