/*
 * Fixes the list view model's filters type to BaseFiltersModel; its constructors forward to the
 * base, filling in a null dialog identifier or serialization on when those are omitted.
 */
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

public abstract class ListViewModelBase<T> : ListViewModelBase<T, BaseFiltersModel>
	where T : ObjectBase
{
	public ListViewModelBase() { }
	/// <summary>
	/// A call with one bool binds to this overload rather than the next, so that bool sets the
	/// override flag.
	/// </summary>
	public ListViewModelBase(bool useOverrideInsteadOfFillItems) : base(null, true, useOverrideInsteadOfFillItems) { }
	public ListViewModelBase(bool useFiltersSerialization, bool useOverrideInsteadOfFillItems = true) : base(null, useFiltersSerialization, useOverrideInsteadOfFillItems) { }
	public ListViewModelBase(string? dialogIdentifier, bool useOverrideInsteadOfFillItems) : base(dialogIdentifier, true, useOverrideInsteadOfFillItems) { }
	public ListViewModelBase(string? dialogIdentifier, bool useFiltersSerialization, bool useOverrideInsteadOfFillItems) : base(dialogIdentifier, useFiltersSerialization, useOverrideInsteadOfFillItems) { }
}
