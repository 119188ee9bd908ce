/*
 * Asks for a blob file's hash and flags whether the file is still uploading.
 */
namespace Vellevex.ERP.Model.Service.AppFile;

public class CheckBlobFileHashRequest
{
    public string BlobFileId { get; set; }
    public bool IsUploading { get; set; }
}
