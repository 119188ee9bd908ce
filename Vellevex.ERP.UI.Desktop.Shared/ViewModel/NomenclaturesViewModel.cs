/*
 * Lists nomenclatures through the list base class and opens edit, duplicate or simulation windows
 * for the chosen rows. SearchCoreAsync passes the text filter, the active flag and the base paging
 * request to the service. Selection changes re-evaluate the Duplicate and OpenSimulations
 * commands, which need exactly one, or at least one, selected nomenclature. Loading runs the base
 * RefreshCommand, and RefreshCoreAsync returns null without loading anything of its own.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;
using CommunityToolkit.Mvvm.Input;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;

public partial class NomenclaturesViewModel : ListViewModelBase<NomenclatureToList>
{
    // ── Propriétés d'affichage ────────────────────────────────────────────────
    public override string ViewTitle => "Nomenclatures";
    public override Geometry? ViewGeometry => ViewModelBase.FindGeometry("ListBoxOutline");

    public override IReadOnlyList<SortMemberValue> SortMembers =>
    [
        new("Name", "Nom"),
        new("Color", "Couleur"),
    ];

    // ── Commandes ─────────────────────────────────────────────────────────────
    #region Commande TestLoadSimulation
    private AsyncRelayCommand? testLoadSimulationCommand;
    /// <summary>
    /// The command is created on first access and reused after that; CanTestLoadSimulation always
    /// returns true, so it is never disabled.
    /// </summary>
    public AsyncRelayCommand TestLoadSimulationCommand =>
        testLoadSimulationCommand ??= new AsyncRelayCommand(TestLoadSimulationAsync, CanTestLoadSimulation);

    private async Task TestLoadSimulationAsync()
    {
        // Loads the simulation for a fixed id; when the service returns null, no window is opened.
        var nomenclature = await _serviceManager.NomenclatureSimulationGetForEditAsync(25);
        if (nomenclature is not null)
        {
            await ShowAsWindowAsync<Desktop.Shared.View.NomenclatureSimulationView>(
                new NomenclatureSimulationViewModel(nomenclature, isNotEditable: false));
        }
    }

    private bool CanTestLoadSimulation() => true;
    #endregion

    #region Commande Duplicate
    private AsyncRelayCommand? duplicateCommand;
    public AsyncRelayCommand DuplicateCommand =>
        duplicateCommand ??= new AsyncRelayCommand(DuplicateAsync, CanDuplicate);

    /// <summary>
    /// Counts only NomenclatureToList entries. A null SelectedItems gives null == 1, which is
    /// false, and two selected rows give 2 == 1, which is also false, so the command is enabled
    /// only for a single row.
    /// </summary>
    private bool CanDuplicate() => SelectedItems?.OfType<NomenclatureToList>().Count() == 1;

    private async Task DuplicateAsync()
    {
        // Duplicate reads SelectedItem, not SelectedItems, and relies on CanDuplicate having
        // allowed only a single selection.
        if (SelectedItem is not null)
        {
            await ShowAsWindowAsync<Desktop.Shared.View.NomenclatureEditView>(
                new NomenclatureEditViewModel(SelectedItem.Id, openForDuplicate: true));
        }
    }
    #endregion

    #region Commande OpenSimulations
    /// <summary>
    /// The toolkit generator drops the Async suffix and exposes this method as
    /// OpenSimulationsCommand, with CanOpenSimulations as its CanExecute.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanOpenSimulations))]
    [SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "By Design")]
    private async Task OpenSimulationsAsync()
    {
        var nomenclatures = SelectedItems?.OfType<NomenclatureToList>();
        if (nomenclatures is not null)
        {
            // Each item's load and window display is awaited before the next item starts, so the
            // windows open one after another.
            foreach (var nomenclature in nomenclatures)
            {
                // Reloads the full record for each row; rows whose record comes back null or
                // without an Id are skipped.
                var nomenclatureToView = await _serviceManager.NomenclatureGetForEditAsync(nomenclature.Id);
                if (nomenclatureToView is not null && nomenclatureToView.Id is not null)
                {
                    await ShowAsWindowAsync<Desktop.Shared.View.NomenclatureSimulationView>(
                        new NomenclatureSimulationViewModel(nomenclatureToView!, false));
                }
            }
        }
    }

    /// <summary>
    /// Unlike CanDuplicate, any selection of one or more items enables this command.
    /// </summary>
    private bool CanOpenSimulations() => SelectedItems is not null && SelectedItems.Count > 0;
    #endregion

    // ── Réactions ─────────────────────────────────────────────────────────────
    protected override void OnSelectionChanged()
    {
        // Without these calls, the buttons keep the enabled state they had under the previous
        // selection.
        OpenSimulationsCommand.NotifyCanExecuteChanged();
        DuplicateCommand.NotifyCanExecuteChanged();
    }

    protected override async Task OnLoadedAsync()
    {
        await RefreshCommand.ExecuteAsync(null);
    }

    protected override async Task AddAsync()
    {
        var vm = new NomenclatureEditViewModel();
        await ShowAsWindowAsync<Desktop.Shared.View.NomenclatureEditView>(vm);
    }

    protected override async Task DeleteAsync(NomenclatureToList? obj)
    {
        // Falls back to the selected row when no parameter is given; a null or inactive item is
        // ignored without a message.
        obj = obj ?? SelectedItem;
        if (obj?.IsActive == true)
        {
            // The text becomes part of the confirmation prompt, and the lambda deletes by Id only
            // once the user has confirmed.
            await ConfirmDeletionAndActAsync($"la nomenclature {obj.Name}",
                async () => await _serviceManager.NomenclatureDeleteAsync(obj.Id));
        }
    }

    protected override async Task EditAsync(NomenclatureToList? obj)
    {
        // A null parameter does nothing; unlike DeleteAsync, there is no fallback to SelectedItem.
        if (obj is not null)
        {
            var vm = new NomenclatureEditViewModel(nomenclatureId: obj.Id);
            await ShowAsWindowAsync<Desktop.Shared.View.NomenclatureEditView>(vm);
        }
        
    }

    // ── Logique métier ────────────────────────────────────────────────────────
    protected override async Task<object?> RefreshCoreAsync()
    {
        return await Task.FromResult<object?>(null);
    }

    public override async Task<BaseSearchResponse<NomenclatureToList>?> SearchCoreAsync()
    {
        return await _serviceManager.NomenclatureSearchAsync(
            textFilter: Filter,
            isActive: FilterIsActive,
            pagination: GetPaginationRequest());
    }


}
