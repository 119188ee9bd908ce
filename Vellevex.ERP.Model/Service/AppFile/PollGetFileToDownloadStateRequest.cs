/*
 * Polls the state of a temporary download by its string id.
 */
namespace Vellevex.ERP.Model.Service.AppFile;

public class PollGetFileToDownloadStateRequest
{
    public string TempFileDownloadId { get; set; }
}
