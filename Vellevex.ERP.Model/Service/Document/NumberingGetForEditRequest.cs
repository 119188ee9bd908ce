/*
 * Request for loading a numbering for editing by id, with an optional document type.
 */
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Enum;


namespace Vellevex.ERP.Model.Service.Document
{
	public class NumberingGetForEditRequest : BaseGetByIdRequest
	{
        public DocumentType? DocumentType { get; set; }
	}
}
