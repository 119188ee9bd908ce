using System.Collections.ObjectModel;
using System.Windows.Media;
using Fenvanex.Framework.Net.Wpf.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging.Messages;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Extensions;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Service.Staff;
using Vellevex.ERP.UI.Desktop.Shared.Messages;
using Vellevex.ERP.UI.Shared.Model;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Transactions;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;

/// <summary>
/// Modèle pour la liste des rapports d'activité du personnel
/// </summary>
public partial class QuotationReportsViewModel 
    : ListViewModelBase<QuotationReportToList, QuotationReportsViewModelFilters>
{
    #region Propriétés
     
    /// <summary>
    /// Personnel sélectionnable pour le filtre
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<BStaffToSelect>? staffs;

    /// <summary>
    /// Propriété liée à notre vue
    /// </summary>
    public override string? ViewTitle
        => "Rapports d'activité du personnel";
   
    /// <summary>
    /// Propriété liée à notre vue
    /// </summary>
    public override Geometry? ViewGeometry
        => FindGeometry("GeometryForQuotationReport");

    /// <summary>
    /// Propriété liée à notre vue
    /// </summary>
    public override IReadOnlyList<SortMemberValue> SortMembers
        => new []
        {
            new SortMemberValue(nameof(QuotationReportToList.ReportDate), "Date"),
        };
    
    /// <summary>
    /// Date de début pour la sélection
    /// </summary>
    public DateTime? Filter_DateBegin
    {
        // The dates live on BaseFiltersModel; the wrapper raises change notifications so bindings
        // update.
        get => BaseFiltersModel.Filter_DateBegin;
        set
        {
            BaseFiltersModel.Filter_DateBegin = value;
            OnPropertyChanged(nameof(Filter_DateBegin));
        }
    }

    /// <summary>
    /// Date de fin pour la sélection
    /// </summary>
    public DateTime? Filter_DateEnd
    {
        get => BaseFiltersModel.Filter_DateEnd;
        set
        {
            BaseFiltersModel.Filter_DateEnd = value;
            OnPropertyChanged(nameof(Filter_DateEnd));
        }
    }
    #endregion

    #region Constructeurs
    
    /// <summary>
    /// Constructeur
    /// </summary>
    public QuotationReportsViewModel()
    {
        // Edit screens send RequestRefreshQuotationReports after a successful save; this list then
        // re-runs its search.
        Messenger_RegisterMessages<RequestRefreshQuotationReports>(ReceiveAndRefresh);
    }

    #endregion
    
    #region Méthodes internes
    
    /// <summary>
    /// Méthode intercepté lors d'un changement de sélection d'éléments
    /// </summary>
    protected override void OnSelectionChanged()
    {
        // The totals depend on the current selection, so they are raised whenever it changes.
        OnPropertyChanged(nameof(ItemsTotal1));
        OnPropertyChanged(nameof(ItemsTotal2));
        OnPropertyChanged(nameof(ItemsTotal3));
    }

    /// <summary>
    /// Méthode d'initialisation appelée à l'ouverture de la vue
    /// </summary>
    protected override async Task OnLoadedAsync()
        => await RefreshCommand.ExecuteAsync(null);

    
    /// <summary>
    /// Méthode chargée du rafraîchissement des données
    /// </summary>
    protected override async Task<object?> RefreshCoreAsync()
    {
        // Uniquement celles suscitées
        BaseFiltersModel.SelectedStaffs =
            Staffs?
                .Where(o => o.IsSelectedPrimary)
                .Select(o => o.Id ?? -1)
                .Where(o => o > 0)
                .Distinct()
                .ToList()
            ?? new List<int>();
        
        // The staff selection is copied into the filters before this call. On the first refresh
        // Staffs is still null, so SelectedStaffs is empty. Staff without an id map to -1 and are
        // dropped by the positive-id test.
        await RefreshStaffsAsync();
        
        return null;
    }

    /// <summary>
    /// Méthode chargée de l'ajout d'un élément à la liste
    /// </summary>
    protected override async Task AddAsync()
    {
        // A null id opens the edit screen for a new report.
        var viewModelModal = new QuotationReportEditViewModel(null);
        await ShowAsWindowAsync<QuotationReportEditView>(viewModelModal);
    }
    
    /// <summary>
    /// Méthode chargée d'éditer l'élément passé en paramètre
    /// </summary>
    /// <param name="obj">Élément à éditer</param>
    protected override async Task EditAsync(QuotationReportToList obj)
    {
        // With no argument, the current selected item is edited.
        obj ??= SelectedItem;
        if (obj is not null)
        {
            var viewModelModal = new QuotationReportEditViewModel(obj.Id);
            await ShowAsWindowAsync<QuotationReportEditView>(viewModelModal);
        }
    }

    /// <summary>
    /// Méthode chargée de dire si la suppression d'un élément est possible ou pas
    /// </summary>
    /// <param name="obj">Élément pour lequel il faut savoir si sa suppression est possible ou pas</param>
    protected override bool CanDelete(QuotationReportToList obj) 
        => SelectedItem is not null || SelectedItems?.Count > 0;

    /// <summary>
    /// Méthode chargée de la suppression d'un élément de la liste
    /// </summary>
    /// <param name="obj">Élément à supprimer</param>
    protected override async Task DeleteAsync(QuotationReportToList obj)
    {
        // A single selected item takes priority over a multi-selection. For several reports the
        // ids are made distinct and deleted in one call.
        if (SelectedItem is not null)
        {
            await ConfirmDeletionAndActAsync($"le rapport d'activité du {SelectedItem.ReportDate:d} pour {SelectedItem.Staff?.FullName}", async () =>
            {
                await _serviceManager.QuotationReportDeleteAsync(SelectedItem.Id);
            });
        } else if (SelectedItems?.Any() == true)
        {
            var ids = SelectedItems.OfType<QuotationReportToList>()
                .Select(o => o.Id)
                .Distinct()
                .ToArray();
            await ConfirmDeletionAndActAsync($"les {SelectedItems.Count} rapports d'activité sélectionnés", async () =>
            {
                await _serviceManager.QuotationReportsDeleteAsync(ids);
            });
        }
    }
    
    /// <summary>
    /// Méthode chargée du rafraîchissement de liste du personnel sélectionnable
    /// </summary>
    private async Task RefreshStaffsAsync()
    {
        // The list is built only once; later refreshes keep the same entries and their check
        // states.
        if (Staffs is null)
        {
            // Récupération du personnel
            var response = await _serviceManager.StaffSearchAsync(null, null, null, PaginationRequest.Empty);
            if (response?.Items is not null)
            {
                Staffs = new ObservableCollection<BStaffToSelect>(response.Items
                    .Select(o => new BStaffToSelect(o)));
            }
            
            Staffs?
                .ForEach(c =>
                {
                    // The handler is removed before the check state is set from the saved filters,
                    // so the initial assignment does not fire a filter change. Re-adding it leaves
                    // exactly one subscription per entry.
                    c.PropertyChanged -= Staff_PropertyChanged;
                    c.IsSelectedPrimary = BaseFiltersModel.SelectedStaffs.Contains(c.Id ?? -1);
                    c.PropertyChanged += Staff_PropertyChanged;
                });
            OnPropertyChanged(nameof(Staffs));
        }
    }

    /// <summary>
    /// Any property change on a staff entry, including its check state, re-runs filtering.
    /// </summary>
    private void Staff_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        OnFilterChanged();
    }
    
    /// <summary>
    /// Méthode chargée de donner la liste des informations de l'élément à exporter
    /// </summary>
    protected override List<Tuple<string, string>> GetPropertiesForExport() 
        => new()
        {
            new Tuple<string, string>(nameof(QuotationReportToList.StaffFullName), "Personne"),
            new Tuple<string, string>(nameof(QuotationReportToList.StaffProfileName), "Profil"),
            new Tuple<string, string>(nameof(QuotationReportToList.QuotationNumber), "Devis"),
            new Tuple<string, string>(nameof(QuotationReportToList.QuotationDeliverySummary), "Lieu de la manifestation"),
            
            new Tuple<string, string>(nameof(QuotationReportToList.ReportDate), "Date"),
            new Tuple<string, string>(nameof(QuotationReportToList.ChauffeurDisplay), "Chauffeur"),
            new Tuple<string, string>(nameof(QuotationReportToList.DepotDepart), "Départ du dépôt"),
            new Tuple<string, string>(nameof(QuotationReportToList.ChantierDebut), "Début du chantier"),
            new Tuple<string, string>(nameof(QuotationReportToList.ChantierPause), "Chantier - Pause"),
            new Tuple<string, string>(nameof(QuotationReportToList.ChantierReprise), "Chantier - Reprise"),
            new Tuple<string, string>(nameof(QuotationReportToList.ChantierFin), "Fin du chantier"),
            new Tuple<string, string>(nameof(QuotationReportToList.DepotRetour), "Retour au dépôt"),
            new Tuple<string, string>(nameof(QuotationReportToList.DurationTotal), "Durée totale"),
            new Tuple<string, string>(nameof(QuotationReportToList.RepasDisplay), "Repas"),
            new Tuple<string, string>(nameof(QuotationReportToList.Comment), "Commentaire"),
        }; 
    
    /// <summary>
    /// Méthode chargée de récupérer les éléments à afficher potentiellement depuis le serveur
    /// </summary>
    public override async Task<BaseSearchResponse<QuotationReportToList>?> SearchCoreAsync()
    {
        // Pas de résultat de recherche si le filtre n'est pas complet
        if (Filter_DateBegin is null || Filter_DateEnd is null) 
            return new QuotationReportSearchResponse();
        
        // Liste des personnes recherchées
        var staffIds = Staffs?
            .Where(o => o.IsSelectedPrimary)
            .Select(o => o.Id ?? -1)
            .Where(o => o > 0)
            .Distinct()
            .ToArray();
        
        // staffIds is null while the staff list is not loaded, and empty when nobody is checked.
        return await _serviceManager.QuotationReportSearchAsync(
            Filter, 
            Filter_DateBegin.Value,
            Filter_DateEnd.Value,
            staffIds,
            null,
            GetPaginationRequest());
    }
    
    /// <summary>
    /// Fonction qui intercepte la demande de mise à jour des rapports d'activité depuis un autre écran
    /// </summary>
    /// <param name="recipient"></param>
    /// <param name="message"></param>
    public void ReceiveAndRefresh(object recipient, ValueChangedMessage<short> message)
    {
        // Only the registered recipient of this type is acted on. The search re-runs but the staff
        // list is not rebuilt.
        if (recipient is QuotationReportsViewModel vm)
        {
            vm.SearchCommand.Execute(null);
        }
    }

    #endregion
}
