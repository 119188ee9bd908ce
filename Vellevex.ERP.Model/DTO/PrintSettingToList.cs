/*
 * Pairs the integer Id of a print setting with the document type it applies to.
 */
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO;

public class PrintSettingToList {
	public int Id { get; set; }
	public DocumentType DocumentType { get; set; }
}
