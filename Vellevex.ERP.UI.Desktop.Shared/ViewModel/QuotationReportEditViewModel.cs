using System;
using System.Buffers.Text;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Service.Security;
using Vellevex.ERP.Model.Service.Staff;
using Vellevex.ERP.UI.Desktop.Shared.Messages;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;

public partial class QuotationReportEditViewModel : FormViewModelBase<BQuotationReportToEdit>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="QuotationReportEditViewModel"/> class.
    /// </summary>
    /// <param name="reportId">The report unique identifier.</param>
    public QuotationReportEditViewModel(int? reportId)
    {
        // Only the Id is set here; the full report is loaded in RefreshCoreAsync. A null id means
        // a new report.
        this.ItemToEdit = new BQuotationReportToEdit { Id = reportId };

        // The subtitle depends on ItemToEdit.Id ("Modification" or "Nouveau"), so both texts are
        // raised once the stub exists.
        this.OnPropertyChanged(nameof(this.ViewTitle));
        this.OnPropertyChanged(nameof(this.ViewSubtitle));
    }

    /// <summary>
    /// Refreshes the core asynchronous.
    /// </summary>
    /// <returns>Task of object.</returns>
    protected override async Task<object> RefreshCoreAsync()
    {
        // Si le rapport à éditer est null.
        if (this.ItemToEdit == null)
        {
            // Création du rapport.
            this.ItemToEdit = new BQuotationReportToEdit();
        }

        // The staff list is loaded before the report so the pickers can match the report's staff.
        await RefreshStaffsAsync();

        // Si le rapport à éditer a un identifiant.
        if (this.ItemToEdit.Id.HasValue)
        {
            // Le rapport complet est chargé à partir de son identifiant.
            BQuotationReportToEdit? item = await this._serviceManager.QuotationReportGetForEditAsync(this.ItemToEdit.Id.Value);

            // Le rapport est assigné au rapport à éditer.
            this.ItemToEdit = item;
        }
        else
        {
            // Set default date
            this.ItemToEdit.ReportDate = DateTime.Today;
        }

        // Le résultat est retourné.
        return this.ItemToEdit;
    }

    /// <summary>
    /// Refreshes the Staffs asynchronous.
    /// </summary>
    /// <returns>Task.</returns>
    private async Task RefreshStaffsAsync()
    {
        // La recherche du personnel est exécutée.
        StaffSearchResponse? response = await this._serviceManager.StaffSearchAsync(null, null, null, PaginationRequest.Empty);

        // A null response gives an empty list. Staff are shown sorted by FullName.
        this.AllStaffs = new ObservableCollection<StaffToList>((response?.Items ?? Array.Empty<StaffToList>().ToList()).OrderBy(o => o.FullName));

    }

    /// <summary>
    /// Saves the core asynchronous.
    /// </summary>
    /// <returns>BaseResponse.</returns>
    protected override async Task<BaseSaveResponse?> SaveCoreAsync()
    {
        if (this.ItemToEdit != null)
        {
            var saveResponse = await this._serviceManager.QuotationReportSaveAsync(this.ItemToEdit);
            if (saveResponse != null)
            {
                // Report lists are asked to refresh only after a save without errors.
                if (!saveResponse.HasErrors)
                {
                    this.Messenger_SendMessage<RequestRefreshQuotationReports>(new RequestRefreshQuotationReports());
                }

                // Modification du respause même s'il y à des erreurs car une modification peut engendrer plusieurs opérations, sur plusieurs tables et les modification effectué pourrait être définitif dans la base de données.
                if (saveResponse.SavedItemId != null)
                {
                    this.ItemToEdit.Id = saveResponse.SavedItemId;
                }
            }

            // The response is returned even when it has errors, so the base class can report them;
            // null when no report is loaded.
            return saveResponse;
        }

        return null;
    }

    [RelayCommand]
    public async Task SelectQuotationAsync()
    {
        if (this.ItemToEdit != null)
        {
            // The dialog result is expected to be a List<object>. Only its first QuotationToList
            // is taken; any other result leaves Quotation unchanged.
            var result = await ShowAsDialogAsync<QuotationSelectView>(new QuotationSelectViewModel());

            if (result != null)
            {


                if (result is List<object> selectedItems)
                {
                    var selectedItem = selectedItems.OfType<QuotationToList>().FirstOrDefault();

                    if (selectedItem != null)
                    {
                        this.ItemToEdit.Quotation = selectedItem;
                    }

                }
            }
        }
    }

    #region Propriétés

    #region View

    /// <summary>
    /// Gets the view title.
    /// </summary>
    /// <value>The view title.</value>
    public override string ViewTitle => String.Empty;

    /// <summary>
    /// Gets the view subtitle.
    /// </summary>
    /// <value>The view subtitle.</value>
    public override string ViewSubtitle => ItemToEdit?.Id.HasValue == true ? "Modification" : "Nouveau";

    /// <summary>
    /// Gets the view geometry.
    /// </summary>
    /// <value>The view geometry.</value>
    public override Geometry ViewGeometry => FindGeometry("GeometryForQuotationReport");
    #endregion
    #region Listes
    /// <summary>
    /// Gets or sets the staff list.
    /// </summary>
    /// <value>The staff list.</value>
    [ObservableProperty]
    private ObservableCollection<StaffToList> allStaffs;
    #endregion
    #endregion
}
