/*
 * Names an uploaded blob file by its id, with the name and extension to store.
 */
namespace Vellevex.ERP.Model.Service.AppFile;

public class SaveUploadedFileRequest
{
    public string BlobFileId { get; set; }
    public string Name { get; set; }
    public string Extension { get; set; }
}
