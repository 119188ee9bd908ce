/*
 * Checkable entry for a NomenclatureToList, with the flag and Id from SelectableItem.
 */
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.UI.Shared.Model.Base;

namespace Vellevex.ERP.UI.Shared.Model;

public class BNomenclatureToSelect : SelectableItem<NomenclatureToList>
{
    public BNomenclatureToSelect(NomenclatureToList item) : base(item)
    {
    }
}
