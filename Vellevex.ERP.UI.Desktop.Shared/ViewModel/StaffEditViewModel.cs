/*
 * Form for creating or editing a staff member. The constructor builds a placeholder that holds
 * only the id. Refresh loads the staff profiles and, when an id is present, replaces the
 * placeholder with the record from the service. Saving sends ItemToEdit to the service, and
 * returns null when there is no item.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using HandyControl.Tools.Extension;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Extensions;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;

public partial class StaffEditViewModel : FormViewModelBase<BStaffToEdit>, IDialogResultable<object>
{
    // --- PROPRIÉTÉS ---
    public override Geometry? ViewGeometry => ViewModelBase.FindGeometry("AccountHardHatOutline");
    public override string ViewTitle => ItemToEdit?.Id is null ? "Nouveau personnel" : "Modification d'un personnel";
    /// <summary>
    /// For an existing record, shows the first name followed by the last name in upper case.
    /// </summary>
    public override string? ViewSubtitle => ItemToEdit?.Id is null ? "Création" : $"{ItemToEdit.FirstName} {ItemToEdit.LastName?.ToUpper()})";

    /// <summary>
    /// NotNull tells the analyzer that the property can be treated as non-null, which the empty
    /// initializer backs up.
    /// </summary>
    [ObservableProperty]
    [NotNull]
    private ObservableCollection<StaffProfileToList>? staffProfiles = [];

    // --- INITIALISATION ---
    public StaffEditViewModel(int? staffId = null)
    {
        ItemToEdit = new BStaffToEdit()
        {
            Id = staffId,
        };
    }

    // --- LOGIQUE ASYNCHRONE ---
    protected override async Task<object?> RefreshCoreAsync()
    {
        await RefreshProfilesAsync();
        if (ItemToEdit is not null)
        {
            if (ItemToEdit.Id is not null)
                if (await _serviceManager.StaffGetForEditAsync(ItemToEdit.Id) is BStaffToEdit item) ItemToEdit = item;
        }
        return null;
    }

    private async Task RefreshProfilesAsync()
    {
        var profiles = await _serviceManager.StaffProfileSearchAsync(textFilter: null, isActive: null);
        // Adds to whatever the collection already holds, without clearing it first.
        if (profiles is not null && profiles.Items is not null) profiles.Items.ForEach(StaffProfiles.Add);
    }


    protected override async Task OnLoadedAsync()
    {
        // Calls RefreshCoreAsync directly rather than going through RefreshCommand as the list
        // views do.
        await RefreshCoreAsync();
    }

    protected override async Task<BaseSaveResponse?> SaveCoreAsync()
    {
        // Returns null when there is no item, so nothing is sent to the service.
        if (ItemToEdit is not null)
            return await _serviceManager.StaffSaveAsync(ItemToEdit);
        return null;
    }
}
