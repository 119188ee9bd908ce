/*
 * Dialog for choosing invoices to export. It searches through a dedicated service call and shows
 * signed totals for both the selection and the full result list. OpenDialogAsync shows the view
 * with this object as its data context and stores the chosen invoices in Result. Each change of
 * selection raises change notices for all the totals so the bound figures update.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;

public partial class InvoicesForExportSelectViewModel : ListSelectDialogViewModelBase<InvoiceToList>
{
    #region Collections

    public override IReadOnlyList<SortMemberValue> SortMembers => new SortMemberValue[]
    {
            new SortMemberValue(nameof(InvoiceToList.InvoiceNumber), "N° de pièce"),
            new SortMemberValue(nameof(InvoiceToList.Customer_Billing_Name), "Nom du client"),
    };

    #endregion

    #region Properties

    /// <summary>
    /// The CommunityToolkit generator creates a public FilterIsActive property from this field.
    /// </summary>
    [ObservableProperty]
    private bool? filterIsActive;

    /// <summary>
    /// Montant total HT de la sélection
    /// </summary>
    public override decimal? ItemsTotal2 => SelectedItems?.Any() != true ? null : SelectedItems.OfType<InvoiceToList>()
            ?.Sum(o => o.IsCredit ? -o.TotalHT : o.TotalHT);

    /// <summary>
    /// Montant total TTC de la sélection
    /// </summary>
    public override decimal? ItemsTotal3 => SelectedItems?.Any() != true ? null : SelectedItems.OfType<InvoiceToList>()
            ?.Sum(o => o.IsCredit ? -o.TotalTTC : o.TotalTTC);

    /// <summary>
    /// Montant total non réglé de la sélection
    /// </summary>
    public decimal? ItemsTotalRegulationSelection => SelectedItems?.Any() != true ? null : SelectedItems.OfType<InvoiceToList>()
            ?.Sum(o => o.IsCredit ? -o.Regulation_RemainingAmount : o.Regulation_RemainingAmount);

    /// <summary>
    /// Montant total HT d'après la recherche
    /// </summary>
    public decimal? ItemsTotal4 => Items?.Sum(o => o.IsCredit ? -o.TotalHT : o.TotalHT);

    /// <summary>
    /// Montant total TTC d'après la recherche
    /// </summary>
    public decimal? ItemsTotal5 => Items?.Sum(o => o.IsCredit ? -o.TotalTTC : o.TotalTTC);

    /// <summary>
    /// Montant total de la sélection d'après la recherche
    /// </summary>
    public decimal? ItemsTotalRegulationDisplay => Items?.Sum(o => o.IsCredit ? -o.Regulation_RemainingAmount : o.Regulation_RemainingAmount);

    #endregion

    #region Methods

    public async override Task<BaseSearchResponse<InvoiceToList>> SearchCoreAsync()
    {
        // Only the sort column and direction are used from this request, so the export search is
        // not paged.
        var paginationRequest = GetPaginationRequest();
        return await _serviceManager.InvoicesSearchToExportAsync(Filter, paginationRequest.SortColumn, paginationRequest.SortDirection);
    }

    protected override async Task OnLoadedAsync()
    {
        // The search runs as soon as the dialog loads, so the list is filled without any user
        // action.
        await SearchCommand.ExecuteAsync(null);
    }

    [RelayCommand]
    private async Task OpenDialogAsync()
    {
        InvoicesForExportSelectView dialog = new InvoicesForExportSelectView()
        {
            DataContext = this
        };

        var res = await ShowAsDialogAsync(this, dialog);
        if (res != null)
        {
            switch (res)
            {
                // Only a List<object> result is kept. Any other non-null result is ignored, and
                // Result is left unchanged.
                case List<object> invoices: Result = invoices; break;
            }
        }
    }

    protected override void OnSelectionChanged()
    {
        base.OnSelectionChanged();
        // ItemsTotal1 comes from the base class. The totals based on Items are notified here too,
        // even though they do not depend on the selection.
        OnPropertyChanged(nameof(ItemsTotal1));
        OnPropertyChanged(nameof(ItemsTotal2));
        OnPropertyChanged(nameof(ItemsTotal3));
        OnPropertyChanged(nameof(ItemsTotal4));
        OnPropertyChanged(nameof(ItemsTotal5));

        OnPropertyChanged(nameof(ItemsTotalRegulationDisplay));
        OnPropertyChanged(nameof(ItemsTotalRegulationSelection));
    }

    protected override async Task<object> RefreshCoreAsync()
    {
        // No extra refresh data is produced, so the result is always null.
        return await Task.FromResult(default(object));
    }

    #endregion

    #region Constructor

    public InvoicesForExportSelectViewModel() : base(true, true)
    {
    }

    #endregion

}
