/*
 * Response that adds the file content as a Stream to BaseResponse.
 */
using System.IO;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.AppFile;

public class AppFileDownloadStreamResponse: BaseResponse
{
    public Stream FileContent { get; set; }
}
