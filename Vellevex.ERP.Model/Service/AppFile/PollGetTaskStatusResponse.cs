/*
 * Poll result holding a LongTaskStatus plus optional document and version ids, with no base
 * response.
 */
using Vellevex.ERP.Model.File;

namespace Vellevex.ERP.Model.Service.AppFile;

public class PollGetTaskStatusResponse
{
    public LongTaskStatus TaskStatus { get; set; }
    public int? DocumentId { get; set; }
    public int? DocumentVersionId { get; set; }
}
