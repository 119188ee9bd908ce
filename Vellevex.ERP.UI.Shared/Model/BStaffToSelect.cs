/*
 * Wraps a StaffToList in SelectableModel, passing false for both of its boolean arguments.
 */
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.UI.Shared.Model.Base;

namespace Vellevex.ERP.UI.Shared.Model;

public class BStaffToSelect : SelectableModel<StaffToList>
{
    public BStaffToSelect(StaffToList item) : base(item, false, false)
    {
    }
}
