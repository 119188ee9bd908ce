/*
 * Save request wrapping the customer to store.
 */
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.Model.Service.Customer
{
	public class CustomerSaveRequest : BaseSaveRequest<CustomerToEdit>
	{
	}
}
