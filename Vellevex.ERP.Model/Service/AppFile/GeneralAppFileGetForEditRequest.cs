/*
 * Asks for one file's editable data by its integer id.
 */
namespace Vellevex.ERP.Model.Service.AppFile;

public class GeneralAppFileGetForEditRequest
{
    public int AppFileId { get; set; }
}
