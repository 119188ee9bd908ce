/*
 * Response returning quotation article application files as a sequence, with errors from the base
 * response.
 */
using System.Collections.Generic;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;


namespace Vellevex.ERP.Model.Service.Document
{
	public class QuotationArticleAppFilesSearchResponse : BaseResponse
    {
        public IEnumerable<QuotationArticleAppFileToList> Items { get; set; }
    }


}
