/*
 * Request and response contracts for saving, loading, deleting and searching files linked to an
 * article, built on the shared base request and response types. Loading and deleting name a link
 * by the pair of article id and file id rather than by a single id.
 */
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Article
{
    #region ArticleAppFile

    public class ArticleAppFileSaveRequest : BaseSaveRequest<ArticleAppFileToEdit>
    {

    }
    public class ArticleAppFileSaveResponse : BaseSaveResponse
    {

    }
    
    public class ArticleAppFileGetForEditRequest
    {
        public int ArticleId { get; set; }
        public int AppFileId { get; set; }
    }
    public class ArticleAppFileGetForEditResponse : BaseGetByIdResponse<ArticleAppFileToEdit>
    {

    }

    public class ArticleAppFileDeleteRequest
    {
        public int ArticleId { get; set; }
        public int AppFileId { get; set; }
    }
    public class ArticleAppFileDeleteResponse : BaseDeleteResponse
    {
        public ArticleAppFileDeleteResponse(DeleteAction deleteAction) : base(deleteAction)
        {
        }

    }
    
    public class ArticleAppFileSearchRequest : BaseSearchRequest
    {
        /// <summary>
        /// Scopes the search to one article; if left unset it is 0.
        /// </summary>
        public int ArticleId { get; set; }
    }
    public class ArticleAppFileSearchResponse : BaseSearchResponse<ArticleAppFileToList>
    {

    }
  
    #endregion
}
