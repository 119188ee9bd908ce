using Fenvanex.Framework.Net.Core.Attributes;

namespace Vellevex.ERP.Model.Service.Document
{
	public class InvoiceGeneralAppFilesSearchRequest
	{
	}
}
