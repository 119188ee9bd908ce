/*
 * List screen for RIBs, built on ListViewModelBase. A search sends the text filter, an active-only
 * flag and pagination to the service. Add and edit open RIBEditView in a window, with a fresh or
 * id-seeded RIBEditViewModel. Delete asks for confirmation before calling the service.
 * RefreshCoreAsync fetches nothing itself.
 */
using System;
using System.Threading.Tasks;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;

public class RIBsViewModel : ListViewModelBase<RIBToList>
{
    #region CONSTRUCTORS
    public RIBsViewModel() : base()
    { }
    #endregion

    #region PROPERTIES
    public override string ViewTitle => "Relevés d'identité bancaire";
    public override System.Windows.Media.Geometry ViewGeometry => FindGeometry("Bank");
    /// <summary>
    /// A new array is built on every read, and Name, labelled "Nom", is the only sort option.
    /// </summary>
    public override IReadOnlyList<SortMemberValue> SortMembers => new[]{
        new SortMemberValue(nameof(RIBToList.Name), "Nom"),
    };

    bool _filterDisplayInactive;

    public bool FilterDisplayInactive
    {
        get { return _filterDisplayInactive; }
        // SetProperty raises the change notification; setting the flag does not start a new search
        // by itself.
        set => SetProperty(ref _filterDisplayInactive, value);
    }

    #endregion

    #region METHODS

    protected override async Task OnLoadedAsync()
    {
        await RefreshCommand.ExecuteAsync(null);
    }

    protected override async Task AddAsync()
    {
        RIBEditViewModel vm = new();
        await ShowAsWindowAsync<RIBEditView>(vm);
    }

    protected override async Task DeleteAsync(RIBToList? obj)
    {
        // With no argument the selected row is used. A row whose Id is null is skipped without a
        // message.
        if (obj == null)
            obj = SelectedItem;
        if (obj != null)
        {
            if (obj.Id != null)
            {
                await ConfirmDeletionAndActAsync($"le RIB \"{obj.Name}\"",
                    async () =>
                    {
                        // The cast relies on the Id null check above, and the lambda captures obj
                        // for use after the user confirms.
                        await _serviceManager.RIBDeleteAsync((int)obj.Id);
                    })
                    ;
            }
        }
    }

    protected override async Task EditAsync(RIBToList? obj)
    {
        obj ??= SelectedItem;
        if (obj != null)
        {
            RIBEditViewModel vm = new(obj.Id);
            await ShowAsWindowAsync<RIBEditView>(vm);
        }
    }

    protected override async Task<object?> RefreshCoreAsync()
    {
        return await Task.FromResult((object?)null);
    }

    public async override Task<BaseSearchResponse<RIBToList>> SearchCoreAsync()
    {
        // Hiding inactive records (false) sends displayActive true; showing them (true) sends null
        // rather than false, leaving the flag unset.
        return await _serviceManager.RIBsSearchAsync(Filter
            , displayActive: FilterDisplayInactive == false ? true : null
            , pagination: GetPaginationRequest());
    }

    /// <summary>
    /// Selection changes trigger no extra work in this list.
    /// </summary>
    protected override void OnSelectionChanged()
    {
    }

    #endregion
}
