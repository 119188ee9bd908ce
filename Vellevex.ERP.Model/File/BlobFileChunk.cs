/*
 * One slice of a blob file: its id, byte offset, buffer size, data and encrypted password.
 */
namespace Vellevex.ERP.Model.File;

public class BlobFileChunk
{
    public string BlobFileId { get; set; }
    public long Offset { get; set; }
    public int BufferSize { get; set; }
    public byte[] Data { get; set; }
    public byte[] EncryptedPassword { get; set; }
}
