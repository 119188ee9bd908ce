/*
 * Checkable KitToList. NameWithDesignation joins the name and the designation with a space and
 * trims the result, so a missing designation leaves no trailing space.
 */
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.UI.Shared.Model.Base;

namespace Vellevex.ERP.UI.Shared.Model;

public class BKitToSelect : SelectableItem<KitToList>
{
    public string NameWithDesignation => $"{ItemToSelect.Name} {ItemToSelect.Designation}".Trim();

    public BKitToSelect(KitToList item) : base(item)
    {
    }
}
