/*
 * Response giving the stored file's id, which can be null.
 */
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.AppFile;

public class SaveUploadedFileResponse : BaseResponse
{
    public int? AppFileId { get; set; }
}
