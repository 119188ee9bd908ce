/*
 * Request listing the article ids whose invoice application files are fetched.
 */
using System;

namespace Vellevex.ERP.Model.Service.Document
{
	public class InvoiceArticleAppFilesSearchRequest
    {
        public Int32[] ArticlesIds { get; set; }
    }
}
