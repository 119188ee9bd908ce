/*
 * Request and response contracts for the article category save, get-for-edit, delete and search
 * calls. Each request pairs with a response built on the shared base types, and only the search
 * request adds filters of its own.
 */
using System;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Article
{
    #region ArticleCategories

    public class ArticleCategorySaveRequest : BaseSaveRequest<ArticleCategoryToEdit>
    {
    }

    public class ArticleCategorySaveResponse : BaseSaveResponse
    {
    }

    public class ArticleCategoryGetForEditRequest : BaseGetByIdRequest
    {
    }

    public class ArticleCategoryGetForEditResponse : BaseGetByIdResponse<ArticleCategoryToEdit>
    {
    }

    public class ArticleCategoryDeleteRequest : BaseDeleteRequest
    {
    }

    public class ArticleCategoryDeleteResponse : BaseDeleteResponse
    {
        public ArticleCategoryDeleteResponse(DeleteAction deleteAction) : base(deleteAction)
        {
        }
    }

    public class ArticleCategoriesSearchRequest : BaseSearchRequest
    {
        public bool? IsActive { get; set; }
        /// <summary>
        /// The availability flag is a plain bool that defaults to false, while both bounds of its
        /// date range are nullable and may be left empty.
        /// </summary>
        public bool Availability_Check { get; set; }
        public DateTime? Availability_DateBegin { get; set; }
        public DateTime? Availability_DateEnd { get; set; }
    }

    public class ArticleCategoriesSearchResponse : BaseSearchResponse<ArticleCategoryToList>
    {
    }


    #endregion

}
