/*
 * Response returning one chunk's bytes on top of BaseResponse.
 */
using Vellevex.ERP.Model.File;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.AppFile;

public class GetBlobFileChunkResponse: BaseResponse
{
    public byte[] BlobChunk { get; set; }
}
