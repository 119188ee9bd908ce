/*
 * Base for bindable objects that raises PropertyChanged on request. By default it treats two
 * objects as the same selection only when they are the same instance.
 */
using System.ComponentModel;

namespace Vellevex.ERP.Model.DTO
{
	public abstract class ObjectBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler? PropertyChanged;

		public void FirePropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

		/// <summary>
		/// The casts to Object force a reference comparison even if == is overloaded.
		/// </summary>
		public virtual bool EqualsForSelection(ObjectBase objectToCompare)
			=> objectToCompare != null && (Object)this == (Object)objectToCompare;
	}
}
