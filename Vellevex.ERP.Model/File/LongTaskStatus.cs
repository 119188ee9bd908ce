/*
 * Snapshot of a LongTask's fields without the exception; each field can be null.
 */
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.File;

public class LongTaskStatus
{
    public string Id { get; set; }
    public LongTaskState? State { get; set; }
    public int? Progress { get; set; }
    public int? AppFileId { get; set; }
}
