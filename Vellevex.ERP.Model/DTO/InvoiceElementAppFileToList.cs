/*
 * Invoice attachment row that can stand for an article file. Its only constructor copies an
 * article attachment's file and article fields into a new row, so this type cannot be built any
 * other way.
 */
using System;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO
{
    public class InvoiceElementAppFileToList : InvoiceAppFileToList, IArticleAppFileToList
    {
        public int? Order { get; set; }
        public int? ArticleId { get; set; }
        public string ArticleCode { get; set; }
        public string ArticleName { get; set; }
        /// <summary>
        /// IsArticle depends only on whether ArticleId has a value; ElementName returns the article
        /// name then, and an empty string otherwise.
        /// </summary>
        public bool IsArticle { get => ArticleId.HasValue; }
        public string ElementName
        {
            get
            {
                if (IsArticle)
                    return this.ArticleName;
                else return String.Empty;
            }
        }
        /// <summary>
        /// Copies storage, size, checksum, date, extension, names, comment, Id, article fields and
        /// order. InvoiceId and the selection flags keep their defaults, and a null argument
        /// throws.
        /// </summary>
        public InvoiceElementAppFileToList(InvoiceArticleAppFileToList articleAppFileToList)
        {
            this.StorageDirectoryId = articleAppFileToList.StorageDirectoryId;
            this.Size = articleAppFileToList.Size;
            this.Checksum = articleAppFileToList.Checksum;
            this.CreatedDate = articleAppFileToList.CreatedDate;
            this.Extension = articleAppFileToList.Extension;
            this.Name = articleAppFileToList.Name;
            this.StorageName = articleAppFileToList.StorageName;
            this.Comment = articleAppFileToList.Comment;
            this.Id = articleAppFileToList.Id;
            this.ArticleId = articleAppFileToList.ArticleId;
            this.ArticleCode = articleAppFileToList.ArticleCode;
            this.ArticleName = articleAppFileToList.ArticleName;
            this.Order= articleAppFileToList.Order;
        }
    }
}
