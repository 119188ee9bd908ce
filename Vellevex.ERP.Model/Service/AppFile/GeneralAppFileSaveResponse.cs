/*
 * Save response with only the BaseSaveResponse members.
 */
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.AppFile;

public class GeneralAppFileSaveResponse: BaseSaveResponse
{
}
