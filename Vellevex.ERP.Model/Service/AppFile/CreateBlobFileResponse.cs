/*
 * Response carrying the BlobFileUpload descriptor of the new blob file.
 */
using Vellevex.ERP.Model.File;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.AppFile;

public class CreateBlobFileResponse: BaseResponse
{
    public BlobFileUpload BlobFileUpload { get; set; }
}
