/*
 * Edit form for one RIB record. The constructor seeds ItemToEdit with just an id, and a null id
 * means a new record. On refresh, an existing id is fetched from the service manager and replaces
 * the placeholder. Saving sends ItemToEdit to the service and returns its response.
 */
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using System.Threading.Tasks;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;

class RIBEditViewModel : FormViewModelBase<BRIBToEdit>
{

    #region CONSTRUCTORS
    public RIBEditViewModel(int? ribId = null) : base()
    {
        ItemToEdit = new BRIBToEdit() { Id = ribId };
    }

    #endregion
    #region PROPERTIES
    public override System.Windows.Media.Geometry ViewGeometry => FindGeometry("Bank");

    public override string ViewTitle => ItemToEdit?.Id is null ? "Nouveau RIB" : "Modification d'un RIB";
    /// <summary>
    /// For an existing RIB the subtitle shows its name, or an empty string when the name is null.
    /// </summary>
    public override string? ViewSubtitle => ItemToEdit?.Id is null ? "Création" : ItemToEdit.Name ?? "";


    #endregion

    #region METHODS

    protected override async Task<object?> RefreshCoreAsync()
    {
        if (ItemToEdit != null)
        {
            if (ItemToEdit.Id != null)
            {
                BRIBToEdit? rib = await _serviceManager.RIBGetForEditAsync(ItemToEdit.Id);
                // If the service returns null, the placeholder holding only the id stays in place.
                if (rib is not null)
                {
                    ItemToEdit = rib;
                }
            }
        }
        return null;
    }

    protected override async Task OnLoadedAsync()
    {
        // Loading calls RefreshCoreAsync directly rather than going through the refresh command.
        await RefreshCoreAsync();
    }
    protected override async Task<BaseSaveResponse?> SaveCoreAsync()
    {
        if (ItemToEdit is not null)
        {
            return await _serviceManager.RIBSaveAsync(ItemToEdit);
        }
        // With no item there is nothing to save, and the caller receives a null response.
        return null;
    }
    #endregion
}
