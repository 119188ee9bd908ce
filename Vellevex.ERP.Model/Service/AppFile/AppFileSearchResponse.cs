/*
 * Search response listing AppFileToList items through BaseSearchResponse.
 */
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.AppFile;

public class AppFileSearchResponse: BaseSearchResponse<AppFileToList>
{
    
}
