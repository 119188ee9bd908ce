/*
 * Response listing the documents of an export, alongside any errors collected by the base
 * response.
 */
using System.Collections.Generic;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.Service.Document
{
    public class ExportGetDocumenstFilesResponse : BaseResponse
    {
        public List<ExportDocumentToList> Documents { get; set; }
    }
}
