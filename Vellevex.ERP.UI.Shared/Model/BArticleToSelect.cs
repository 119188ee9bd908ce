/*
 * Checkable entry for an ArticleSearchToList, with the flag and Id from SelectableItem.
 */
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.UI.Shared.Model.Base;

namespace Vellevex.ERP.UI.Shared.Model;

public class BArticleToSelect : SelectableItem<ArticleSearchToList>
{
    public BArticleToSelect(ArticleSearchToList item) : base(item)
    {
    }
}
