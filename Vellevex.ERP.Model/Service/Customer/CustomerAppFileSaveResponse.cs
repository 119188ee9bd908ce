/*
 * Save response for a customer application file, adding nothing to the base.
 */
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;


namespace Vellevex.ERP.Model.Service.Customer
{
	public class CustomerAppFileSaveResponse : BaseSaveResponse
    {
    }
}
