/*
 * Identifies a blob file upload by its id and RSA public key.
 */
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.File;

public class BlobFileUpload
{
    public string Id { get; set; }
    public string RsaPublicKey { get; set; }
}
