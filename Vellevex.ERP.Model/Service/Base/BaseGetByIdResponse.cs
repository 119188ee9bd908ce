

/*
 * Generic response returning one item of type T for editing.
 */
namespace Vellevex.ERP.Model.Service.Base
{
	public class BaseGetByIdResponse<T>
    {
        public T ItemToEdit { get; set; }
    }


}
