/*
 * Response returning one numbering configuration in its editable form.
 */
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;


namespace Vellevex.ERP.Model.Service.Document
{
	public class NumberingGetForEditResponse : BaseGetByIdResponse<NumberingToEdit>
    {
    }
}
