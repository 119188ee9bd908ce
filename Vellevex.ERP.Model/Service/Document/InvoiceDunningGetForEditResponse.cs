/*
 * Response returning one invoice dunning in its editable form.
 */
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.Model.Service.Document
{
	public class InvoiceDunningGetForEditResponse : BaseGetByIdResponse<InvoiceDunningToEdit>
	{
	}
}
