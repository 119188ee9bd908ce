/*
 * Poll response carrying the current BlobFileDownload descriptor.
 */
using Vellevex.ERP.Model.File;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.AppFile;

public class PollGetFileToDownloadStateResponse: BaseResponse
{
    public BlobFileDownload BlobFileDownload { get; set; }
}
