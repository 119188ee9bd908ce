/*
 * Tracks a background task's state, optional progress, any captured exception and file id, under a
 * GUID string id that is fixed when the task is built.
 */
using System;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.File;

public class LongTask
{
    public string Id { get; private set; }
    public LongTaskState State { get; set; }
    public int? Progress { get; set; }
    public Exception InnerException { get; set; }
    public int? AppFileId { get; set; }

    public LongTask()
    {
        Id =  Guid.NewGuid().ToString();
    }
    
    public LongTask(Guid id)
    {
        Id = id.ToString();
    }
}
