/*
 * Response carrying a GeneralAppFileToEdit through BaseGetByIdResponse.
 */
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.Model.Service.AppFile;

public class GeneralAppFileGetForEditResponse : BaseGetByIdResponse<GeneralAppFileToEdit>
{
}
