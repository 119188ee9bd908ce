/*
 * Request naming the BlobFileChunk whose bytes are wanted.
 */
using Vellevex.ERP.Model.File;

namespace Vellevex.ERP.Model.Service.AppFile;

public class GetBlobFileChunkRequest
{
    public BlobFileChunk Chunk { get; set; }
}
