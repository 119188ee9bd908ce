/*
 * File row tied to an article, adding the article id and a sort order to the base file fields.
 */
using System.ComponentModel.DataAnnotations;

namespace Vellevex.ERP.Model.DTO
{
    public class ArticleAppFileToList : AppFileToList
    {
        public int? ArticleId { get; set; }
        public int? Order { get; set; }
    }
}
