/*
 * Recomputes per-line margin figures for quotation lines linked to nomenclature simulations, and
 * reloads the general attachment files offered for the quotation while keeping the user's current
 * choices. Both methods replace their target lists wholesale from service search results.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Win32;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Service.Document;
using Vellevex.ERP.UI.Desktop.Shared.Messages;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using static Vellevex.ERP.UI.Shared.Extensions.MailHelper;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;

public partial class QuotationEditViewModel : FormViewModelBase<BQuotationToEdit>
{
    #region Méthode
    public async Task RefreshMarginAsync()
    {
        // Cleared first so the total stays null when there are no lines or none has a simulation
        // id.
        MarginTotal = null;

        if (ItemToEdit?.QuotationLines != null)
        {
            int[] nomenclaturesIds = ItemToEdit.QuotationLines
            .Where(o => o.NomenclatureSimulationId != null)
            .Select(o => o.NomenclatureSimulationId == null ? -1 : o.NomenclatureSimulationId.Value).ToArray();

            if (nomenclaturesIds != null && nomenclaturesIds.Any())
            {
                var response = await _serviceManager.NomenclaturesSimulationsMarginsSearchAsync(nomenclaturesIds);

                if (response?.Items != null)
                {
                    foreach (var nomenclaturesSimulationsMargins in response.Items)
                    {
                        // When several lines share a simulation id, only the first line's TotalHT
                        // is copied into GlobalQuotationCost.
                        var lineFound = ItemToEdit.QuotationLines.FirstOrDefault(o => o.NomenclatureSimulationId == nomenclaturesSimulationsMargins.NomenclatureSimulationId);
                        if (lineFound != null)
                        {
                            nomenclaturesSimulationsMargins.GlobalQuotationCost = lineFound.TotalHT;

                        }

                    }

                }
                NomenclaturesSimulationsMargins = response?.Items?.ToList();
                // Sums every returned MarginDifference; for example, margins of 120 and -50 give a
                // total of 70.
                MarginTotal = NomenclaturesSimulationsMargins?.Sum(o => o.MarginDifference);
            }
        }

        // Raised explicitly so that bindings on these computed properties re-read the new
        // MarginTotal, including when it stayed null.
        OnPropertyChanged(nameof(IsMarginTotalPositive));
        OnPropertyChanged(nameof(HasMarginTotal));
    }

    public async Task RefreshQuotationGeneralAppFilesAsync()
    {
        var response = await _serviceManager.QuotationGeneralAppFilesSearchAsync();

        if (response?.Items != null)
        {
            if (QuotationGeneralAppFiles != null && QuotationGeneralAppFiles.Any())
            {
                // Only selected entries are carried over: their IsSelected and IsMerged flags are
                // copied onto fetched items with the same Id, so a refresh keeps the user's
                // choices.
                foreach (var selectedQuotationGeneralAppfile in QuotationGeneralAppFiles.Where(o => o.IsSelected))
                {
                    var itemsFounds = response.Items.Where(o => o.Id == selectedQuotationGeneralAppfile.Id);
                    foreach (var item in itemsFounds)
                    {
                        item.IsSelected = selectedQuotationGeneralAppfile.IsSelected;
                        item.IsMerged = selectedQuotationGeneralAppfile.IsMerged;
                    }
                }
            }
        }

        // A null response leaves the list null, which drops any previous selection.
        QuotationGeneralAppFiles = response?.Items?.ToList();
    }
    #endregion

    /// <summary>
    /// Lists the three customer roles a selection can target: contractor, billing and delivery.
    /// </summary>
    private enum SelectCustomersType
    {
        Contractor,
        Billing,
        Delivery,
    }
}
