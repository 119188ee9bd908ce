/*
 * Builds a settings screen that combines a staff list, the staff profiles with one cost editor per
 * profile, and a lunch-cost editor. Loading runs the refresh command, whose core runs the profile
 * search and the staff list refresh at the same time. The profile search rebuilds two collections
 * in step, so StaffProfiles and StaffProfileCostsVMs hold the same profiles in the same order.
 * Changing the active-only filter reruns the whole refresh. Disposal disposes every child view
 * model.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using HandyControl.Tools.Extension;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Extensions;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Service.Staff;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Managers;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;

public partial class FullStaffSettingsViewModel : ViewModelBase
{
    [ObservableProperty]
    private StaffsViewModel staffsVM = new StaffsViewModel();

    private ObservableCollection<StaffProfileCostsViewModel> staffProfileCostsVMs;
    private LunchCostsViewModel lunchCostsVM;

    [ObservableProperty]
    private ObservableCollection<StaffProfileToList> staffProfiles = new ObservableCollection<StaffProfileToList>();

    public FullStaffSettingsViewModel() : base(null) { }

    public override string ViewTitle => "Profils et panier repas";
    public override System.Windows.Media.Geometry ViewGeometry => FindGeometry("TargetAccount");

    /// <summary>
    /// Created on first read, so this getter never returns null.
    /// </summary>
    public ObservableCollection<StaffProfileCostsViewModel> StaffProfileCostsVMs => staffProfileCostsVMs ?? (staffProfileCostsVMs = new ObservableCollection<StaffProfileCostsViewModel>());
    public LunchCostsViewModel LunchCostsVM => lunchCostsVM ?? (lunchCostsVM = new LunchCostsViewModel());

    private bool filterStaffProfileOnlyActives = true;
    public bool FilterStaffProfileOnlyActives {
        get => filterStaffProfileOnlyActives;
        // Runs the full refresh, staff list included, even when the value did not change.
        set { SetProperty(ref filterStaffProfileOnlyActives, value); RefreshCommand.Execute(null); }
    }

    protected override async Task OnLoadedAsync() => await this.RefreshCommand.ExecuteAsync(null);
    
    protected override async Task<object> RefreshCoreAsync()
    {
        await Task.WhenAll(RefreshStaffProfilesCommand.ExecuteAsync(null), this.StaffsVM.RefreshCommand.ExecuteAsync(null));
        return await Task.FromResult<object>(null);
    }

    [RelayCommand(CanExecute = nameof(CanRefreshStaffProfiles))]
    private async Task RefreshStaffProfilesAsync()
    {
        // Passes true when only active profiles are wanted, otherwise null, with no other criteria
        // and PaginationRequest.Empty.
        var res = await _serviceManager.StaffProfileSearchAsync(null, FilterStaffProfileOnlyActives ? true : null, null, PaginationRequest.Empty);
        // If the result or its items are null, the existing lists stay as they are, but the change
        // notifications below still fire.
        if (res?.Items != null)
        {
            // Both lists are cleared and refilled together, so index i in each refers to the same
            // profile.
            StaffProfiles.Clear(); StaffProfileCostsVMs.Clear();
            res.Items.ForEach(r => { StaffProfiles.Add(r); StaffProfileCostsVMs.Add(new StaffProfileCostsViewModel(r)); });
        }
        OnPropertyChanged(nameof(StaffProfiles)); OnPropertyChanged(nameof(StaffProfileCostsVMs));
    }
    private bool CanRefreshStaffProfiles() => _serviceManager != null;

    [RelayCommand(CanExecute = nameof(CanAddProfile))]
    private async Task AddProfileAsync() => await ShowAsWindowAsync<StaffProfileEditView>(new StaffProfileEditViewModel(null));
    private bool CanAddProfile() => _serviceManager != null;

    [RelayCommand(CanExecute = nameof(CanEditProfile))]
    private async Task EditProfileAsync(StaffProfileToList staffProfile)
    {
        var vm = new StaffProfileEditViewModel(staffProfile.Id);
        await ShowAsWindowAsync<StaffProfileEditView>(vm);
    }
    /// <summary>
    /// Always enabled; a null argument would throw when Id is read.
    /// </summary>
    private bool CanEditProfile(StaffProfileToList staffProfile) => true;

    protected override void DisposeManaged()
    {
        base.DisposeManaged();
        // Reading LunchCostsVM creates the editor if it was never used, so one may be built only
        // to be disposed.
        LunchCostsVM?.Dispose(); StaffsVM?.Dispose();
        // Disposes only the cost editors currently in the collection.
        StaffProfileCostsVMs?.ForEach(vm => vm.Dispose());
    }
}
