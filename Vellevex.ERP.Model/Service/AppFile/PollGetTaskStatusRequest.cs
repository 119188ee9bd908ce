/*
 * Polls a long task's status by its string id.
 */
namespace Vellevex.ERP.Model.Service.AppFile;

public class PollGetTaskStatusRequest
{
    public string TaskId { get; set; }
}
