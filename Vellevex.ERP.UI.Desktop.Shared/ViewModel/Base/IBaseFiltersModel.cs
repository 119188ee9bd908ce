using System.ComponentModel;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

/// <summary>
/// Filtres d'une liste, enregistrés par utilisateur (voir <see cref="Serializer"/>)
/// </summary>
public interface IBaseFiltersModel
{
    /// <summary>
    /// Every member is read and written, so user filters can be saved and restored in full.
    /// </summary>
    string Filter { get; set; }
    string ExcludeFilter { get; set; }
    int PageSize { get; set; }
    ListSortDirection SortDirection { get; set; }
    string SortMemberPath { get; set; }
}
