/*
 * State of a blob file download: its id, RSA public key, total size, DownloadState and progress.
 */
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.File;

public class BlobFileDownload
{
    public string Id { get; set; }
    public string RsaPublicKey { get; set; }
    public long FileSize { get; set; }
    public DownloadState State { get; set; } 
    public int Progress { get; set; }
}
