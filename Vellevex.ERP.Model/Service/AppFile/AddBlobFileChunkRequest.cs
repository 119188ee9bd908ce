/*
 * Request wrapping one BlobFileChunk, the chunk to add.
 */
using Vellevex.ERP.Model.File;

namespace Vellevex.ERP.Model.Service.AppFile;

public class AddBlobFileChunkRequest
{
    public BlobFileChunk Chunk { get; set; }
}
