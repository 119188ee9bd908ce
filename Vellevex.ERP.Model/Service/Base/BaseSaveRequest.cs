

/*
 * Generic save request wrapping the item of type T to store.
 */
namespace Vellevex.ERP.Model.Service.Base
{
	public abstract class BaseSaveRequest<T>
    {
        public T ItemToSave { get; set; }
    }
}
