/*
 * Response that adds a hash string to BaseResponse.
 */
using Vellevex.ERP.Model.File;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.AppFile;

public class CheckBlobFileHashResponse: BaseResponse
{
    public string Hash { get; set; }
}
