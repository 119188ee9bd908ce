/*
 * Checkable entry for a CustomerCategoryToList; SelectableItem holds the IsSelected flag and the
 * Id.
 */
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.UI.Shared.Model.Base;

namespace Vellevex.ERP.UI.Shared.Model;

public class BCustomerCategoryToSelect : SelectableItem<CustomerCategoryToList>
{
    public BCustomerCategoryToSelect(CustomerCategoryToList item) : base(item)
    {
    }
}
