/*
 * Invoice attachment tied to an article, with the article's code, name and sort order.
 */
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO
{
    public class InvoiceArticleAppFileToList : InvoiceAppFileToList, IArticleAppFileToList
    {
        public int? ArticleId { get; set; }
        public string ArticleCode { get; set; }
        public string ArticleName { get; set; }
        public int? Order { get; set; }
    }
}
