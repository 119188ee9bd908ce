/*
 * Checkable entry for an ArticleCategoryToList; SelectableItem supplies the IsSelected flag and
 * the Id.
 */
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.UI.Shared.Model.Base;

namespace Vellevex.ERP.UI.Shared.Model;

public class BArticleCategoryToSelect : SelectableItem<ArticleCategoryToList>
{
    public BArticleCategoryToSelect(ArticleCategoryToList item) : base(item)
    {
    }
}
