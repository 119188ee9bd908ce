/*
 * Request naming, by id, the export whose document files are fetched.
 */
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.Model.Service.Document
{
    public class ExportGetDocumenstFilesRequest
    {
        public int ExportId {  get; set; }
    }
}
