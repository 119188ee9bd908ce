/*
 * Carries a list's filter text, exclusion text, sort column and direction, and page size.
 */
using System.ComponentModel;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

public class BaseFiltersModel : IBaseFiltersModel
{
    private int pageSize;
    public string Filter { get; set; } = string.Empty;
    public string ExcludeFilter { get; set; } = string.Empty;

    public int PageSize
    {
        get
        {
            // An unset page size of zero becomes int.MaxValue, meaning one unbounded page.
            if (pageSize == 0)
            {
                pageSize = int.MaxValue;
            }
            return pageSize;
        }
        set
        {
            pageSize = value <= 0 ? int.MaxValue : value;
        }
    }

    public ListSortDirection SortDirection { get; set; }
    public string SortMemberPath { get; set; } = string.Empty;
}
