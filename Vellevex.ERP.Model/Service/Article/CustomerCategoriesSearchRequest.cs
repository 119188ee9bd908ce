/*
 * Customer category search that filters on active state when IsActive is set.
 */
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Article
{
    public class CustomerCategoriesSearchRequest: BaseSearchRequest
    {
        public bool? IsActive { get; set; }
    }
}
