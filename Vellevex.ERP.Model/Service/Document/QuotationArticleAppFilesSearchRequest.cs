/*
 * Request listing the article ids whose quotation application files are fetched.
 */
using System;

namespace Vellevex.ERP.Model.Service.Document
{
	public class QuotationArticleAppFilesSearchRequest
    {
        public Int32[] ArticlesIds { get; set; }
    }
}
