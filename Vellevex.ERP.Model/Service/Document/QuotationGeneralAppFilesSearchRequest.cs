
/*
 * Parameterless request for listing general quotation application files.
 */
namespace Vellevex.ERP.Model.Service.Document
{
	public class QuotationGeneralAppFilesSearchRequest
	{
	}
}
