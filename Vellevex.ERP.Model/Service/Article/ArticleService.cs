using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Article
{
    #region Articles

    /// <summary>
    /// Save, get, delete and search contracts for articles.
    /// </summary>
    public class ArticleSaveRequest : BaseSaveRequest<ArticleToEdit>
    {
    }

    public class ArticleSaveResponse : BaseSaveResponse
    {
    }

    public class ArticleGetForEditRequest : BaseGetByIdRequest
    {
    }

    public class ArticleGetForEditResponse : BaseGetByIdResponse<ArticleToEdit>
    {
    }

    public class ArticleDeleteRequest : BaseDeleteRequest
    {
    }

    public class ArticleDeleteResponse : BaseDeleteResponse
    {
        public ArticleDeleteResponse(DeleteAction deleteAction) : base(deleteAction)
        {
        }
    }

    /// <summary>
    /// Adds article filters to the text, paging and sort fields of BaseSearchRequest.
    /// </summary>
    public class ArticleSearchRequest : BaseSearchRequest
    {
        /// <summary>
        /// Si renseigné, ne retourne que les articles correspondant
        /// </summary>
        public bool? IsActive { get; set; }

        /// <summary>
        /// These arrays restrict the search to the listed articles or categories.
        /// </summary>
        public int[] ArticlesIds { get; set; }

        public int[] ArticlesCategoriesIds { get; set; }

        /// <summary>
        /// Si renseigné, recherche les articles qui font partie d'un des kits renseignés
        /// </summary>
        public int[] KitsIds { get; set; }

        /// <summary>
        /// Si renseigné, ne vérifie la disponibilité que de ce kit.
        /// Sinon, vérifie la disponibilité de tous les kits
        /// </summary>
        public int? ForcedKitId { get; set; }

        /// <summary>
        /// Si true, ne renvoie que les articles dont la dispo minimale (tous kits confondus) est supérieure à 0
        /// </summary>
        public bool CheckAvailableQuantity { get; set; } = false;
    }

    /// <summary>
    /// Items are ArticleSearchToList rather than an ArticleToList type.
    /// </summary>
    public class ArticleSearchResponse : BaseSearchResponse<ArticleSearchToList>
    {
    }


    #endregion
}
