/*
 * Holds the command logic for the quotation edit screen. It opens customer editors for the three
 * customer slots, previews or generates the quotation report, clears event data after duplication,
 * builds email recipients and PDF file names, recomputes totals, and adds or reorders quotation
 * lines. Every command works on ItemToEdit, and the line commands also read SelectedLine.
 * QuotationLines is a flat list in which LineLevel encodes nesting: a line's block is the line
 * itself plus the following lines until one with an equal or lower level. After each line change
 * the code calls RefreshLevelsTexts, and after each move it also calls RefreshLevelsCommands.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using CommunityToolkit.Mvvm.Input;
using HandyControl.Controls;
using Microsoft.Office.Interop.Excel;
using Vellevex.ERP.Model;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Service.Document;
using Vellevex.ERP.Model.Tools;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using static Vellevex.ERP.UI.Shared.Extensions.MailHelper;
using Vellevex.ERP.UI.Shared.Model;
using MenuItem = System.Windows.Controls.MenuItem;
using MessageBox = HandyControl.Controls.MessageBox;
using Window = System.Windows.Window;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;

public partial class QuotationEditViewModel : FormViewModelBase<BQuotationToEdit>
{
    /// <summary>
    /// Created on first access through the ??= backing field, so the view always binds to the same
    /// command instance; CanExecute is false until a contractor customer is set.
    /// </summary>
    public AsyncRelayCommand EditCustomerContractorCommand =>
        editCustomerContractorCommand ??= new AsyncRelayCommand(EditCustomerContractorAsync, CanEditCustomerContractor);

    private bool CanEditCustomerContractor() => ItemToEdit != null && ItemToEdit.Customer_Contractor != null;

    private async Task EditCustomerContractorAsync()
    {
        // The guard is repeated because the command may run after ItemToEdit or its customer
        // changes without CanExecute having been re-queried.
        if (ItemToEdit != null && ItemToEdit.Customer_Contractor != null)
        {
            // Awaiting the editor window means the customer check below runs only after the user
            // closes it, so it sees the edited data.
            await EditCustomerAsync(ItemToEdit.Customer_Contractor.Id);
            // Only the first flag is true here; the billing and delivery commands set the second
            // and third flag instead.
            await CheckCustomersIfNeededAsync(true, false, false);
        }
    }

    public AsyncRelayCommand EditCustomerBillingCommand =>
        editCustomerBillingCommand ??= new AsyncRelayCommand(EditCustomerBillingAsync, CanEditCustomerBilling);

    private bool CanEditCustomerBilling() => ItemToEdit != null && ItemToEdit.Customer_Billing != null;

    private async Task EditCustomerBillingAsync()
    {
        if (ItemToEdit != null && ItemToEdit.Customer_Billing != null)
        {
            await EditCustomerAsync(ItemToEdit.Customer_Billing.Id);
            await CheckCustomersIfNeededAsync(false, true, false);
        }
    }

    public AsyncRelayCommand EditCustomerDeliveryCommand =>
        editCustomerDeliveryCommand ??= new AsyncRelayCommand(EditCustomerDeliveryAsync, CanEditCustomerDelivery);

    private bool CanEditCustomerDelivery() => ItemToEdit != null && ItemToEdit.Customer_Delivery != null;

    private async Task EditCustomerDeliveryAsync()
    {
        if (ItemToEdit != null && ItemToEdit.Customer_Delivery != null)
        {
            await EditCustomerAsync(ItemToEdit.Customer_Delivery.Id);
            await CheckCustomersIfNeededAsync(false, false, true);
        }
    }

    /// <summary>
    /// Shared by the three edit commands. A new CustomerEditViewModel is built for the given id on
    /// each call, and the task completes when the window task completes.
    /// </summary>
    private async Task EditCustomerAsync(int customerIdToEdit)
    {
        var viewModel = new CustomerEditViewModel(customerIdToEdit);
        await this.ShowAsWindowAsync<CustomerEditView>(viewModel);
    }

    private bool CanPreview() => ItemToEdit != null;

    /// <summary>
    /// The attribute exposes this method as a command whose parameter is passed in as
    /// includeMergedDocuments.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanPreview))]
    private async Task PreviewAsync(bool includeMergedDocuments)
    {
        if (ItemToEdit != null)
        {
            // The quotation is prepared the same way as before saving, so the preview is built
            // from the state the service would receive on save.
            await PrepareItemToEditForSaveAsync();
            var report = await _serviceManager.QuotationPrintPreviewAsync(ItemToEdit, includeMergedDocuments);
            if (report != null)
            {
                // With isPreview true the name gets the preview suffix, which keeps it apart from
                // the file produced by GenerateAsync.
                var fileName = CreateQuotationpPdfFileName(true, ItemToEdit.QuotationNumber);
                // The PDF opens only when both the report and its byte content are present;
                // otherwise the command ends silently.
                if (report.ReportData != null)
                {
                    CommonFileTools.OpenByteArrayAsPdfFile(fileName, report.ReportData);
                }
            }
        }
    }

    [RelayCommand(CanExecute = nameof(CanGenerate))]
    private async Task GenerateAsync(bool openEmail)
    {
        if (ItemToEdit != null)
        {
            // The openEmail command parameter is passed straight through to the report routine.
            await GenerateAndOpenOfficialReportAsync(openEmail);
        }
    }

    private bool CanGenerate() => ItemToEdit != null;


    private bool CanRefreshConflicts() => ItemToEdit != null;

    //Après duplication l'utilisateur peut choisir de supprimer les informations d'événement liées à la manifestation
    [RelayCommand]
    private void EraseManifestationInformations()
    {
        if (ItemToEdit != null)
        {
            // Clears the six start and end dates of the event, assembly and dismantling periods,
            // the delivery customer, address and header, the event type id and name, and the
            // private note.
            ItemToEdit.ManifestationDebut = null;
            ItemToEdit.ManifestationFin = null;
            ItemToEdit.MontageDebut = null;
            ItemToEdit.MontageFin = null;
            ItemToEdit.DemontageDebut = null;
            ItemToEdit.DemontageFin = null;

            ItemToEdit.Customer_Delivery = null;
            ItemToEdit.Address_Delivery = null;
            ItemToEdit.Entete_Delivery = null;

            ItemToEdit.ManifestationTypeId = null;
            ItemToEdit.ManifestationTypeName = null;

            ItemToEdit.PrivateNote = null;

            // The flag is set only once, and only on a form opened for duplication, whether the
            // user erased or kept the information.
            if (this.OpenForDuplicate == true && this.ActionForManifestationAfterDuplicate == false)
            {
                this.ActionForManifestationAfterDuplicate = true;
            }
        }
    }

    [RelayCommand]
    private void KeepManifestationInformations()
    {
        // Keeping the data changes no field and only records that the user has made a choice after
        // duplication.
        if (ItemToEdit != null && this.OpenForDuplicate == true && this.ActionForManifestationAfterDuplicate == false)
        {
            this.ActionForManifestationAfterDuplicate = true;
        }
    }

    /// <summary>
    /// Returns null when no quotation is loaded or neither customer is set. Otherwise it returns
    /// one recipient: the contractor when present, else the billing customer, never both.
    /// </summary>
    private async Task<List<EmailInfo>?> SelectEmailAddressesAsync()
    {
        List<EmailInfo>? result = null;

        if (ItemToEdit != null)
        {
            var findEmailAddress = false;
            if (ItemToEdit.Customer_Contractor != null)
            {
                result = new List<EmailInfo>();
                result.Add(new EmailInfo() { Email = ItemToEdit.Customer_Contractor.Email, DisplayName = ItemToEdit.Customer_Contractor.Name });
                findEmailAddress = true;
            }
            else if (ItemToEdit.Customer_Billing != null)
            {
                result = new List<EmailInfo>();
                result.Add(new EmailInfo() { Email = ItemToEdit.Customer_Billing.Email, DisplayName = ItemToEdit.Customer_Billing.Name });
                findEmailAddress = true;
            }
            if (findEmailAddress == false)
            {
                // Shown only when neither customer exists; the method then still returns null.
                MessageBox.Show("Erreur: Vous devez saisir un client-signataire et un client-facturation", "Avertissement Devis");
            }
        }

        return result;
    }

    /// <summary>
    /// Builds the name step by step. For example, number "123", contractor displayed as "Client A"
    /// and isPreview true give "Devis N° 123-Client A-Prévisualisation".
    /// </summary>
    private string CreateQuotationpPdfFileName(bool isPreview, string? quotationNumber)
    {
        var fileName = "Devis";
        if (!string.IsNullOrEmpty(quotationNumber))
        {
            fileName = fileName + " N° " + quotationNumber; 
        }
        // The contractor takes priority; the billing customer name is used only when there is no
        // contractor, and with neither the name has no customer part.
        if (ItemToEdit?.Customer_Contractor != null)
        {
            fileName = fileName + "-" + ItemToEdit.Customer_Contractor?.DisplayedName;
        }
        else if (ItemToEdit?.Customer_Billing != null)
        {
            fileName = fileName + "-" + ItemToEdit.Customer_Billing?.DisplayedName;
        }

        if (isPreview == true)
        {
            fileName += "-Prévisualisation";
        }
        return fileName;
    }

    #region Calculs
    private bool CanRefreshCalcul() => ItemToEdit != null;

    [RelayCommand(CanExecute = nameof(CanRefreshCalcul))]
    private void RefreshCalcul()
    {
        // The recalculation runs on the quotation object itself; the null-conditional call makes
        // this a no-op when nothing is loaded.
        ItemToEdit?.ResfreshCalculs();
    }
    #endregion

    #region Menu contextuel et commandes pour le détail
    public RelayCommand AddQuotationLineCommand => 
        addQuotationLineCommand ??= new RelayCommand(AddQuotationLine, CanAddQuotationLine);

    private bool CanAddQuotationLine() => ItemToEdit != null;

    private void AddQuotationLine()
    {
        if (ItemToEdit != null)
        {
            BQuotationLineToEdit? lineToAddAfter = null;
            // The collection is created on demand so that a quotation with no lines can still
            // receive its first one.
            if (ItemToEdit.QuotationLines == null)
            {
                ItemToEdit.QuotationLines = new ObservableCollection<BQuotationLineToEdit>();
            }
            // By default the new line is appended at the end and copies the level of the last
            // line.
            var indexInList = ItemToEdit.QuotationLines.Count;
            if (SelectedLine != null)
            {
                lineToAddAfter = SelectedLine;
                // Inserts right after the selected line. If SelectedLine is not in the list,
                // IndexOf gives -1 and the insertion index becomes 0.
                indexInList = ItemToEdit.QuotationLines.IndexOf(SelectedLine) + 1;
            }
            else if (indexInList > 0)
            {
                lineToAddAfter = ItemToEdit.QuotationLines[indexInList - 1];
            }
            var newLine = new BQuotationLineToEdit()
            {
                VATRate = ItemToEdit.Customer_Billing?.VATRate ?? VatRates?.FirstOrDefault(v => v.IsDefault) ?? VatRates?.FirstOrDefault()
            };
            if (lineToAddAfter != null)
            {
                // Copying the neighbour's level places the new line in the same nesting as the
                // line it follows; a first line in an empty list gets level 0.
                newLine.LineLevel = lineToAddAfter.LineLevel;
            }
            else
            {
                newLine.LineLevel = 0;
            }
            // Add is used when the index is past the last item, because Insert at Count would also
            // work but Insert beyond Count would throw.
            if (indexInList >= ItemToEdit.QuotationLines.Count)
            {
                ItemToEdit.QuotationLines.Add(newLine);
            }
            else
            {
                ItemToEdit.QuotationLines.Insert(indexInList, newLine);
            }
            RefreshLevelsTexts();
            // Selecting the new line makes the following line commands act on it.
            SelectedLine = newLine;
        }
    }

    public RelayCommand MoveUpQuotationLineCommand =>
        moveUpQuotationLineCommand ??= new RelayCommand(MoveUpQuotationLine, CanMoveUpQuotationLine);

    /// <summary>
    /// True when the selected line is in the list and not first; IndexOf gives -1 for a line not in
    /// the list, which also yields false.
    /// </summary>
    private bool CanMoveUpQuotationLine()
    {
        if (SelectedLine != null && ItemToEdit != null && ItemToEdit.QuotationLines != null)
        {
            if (ItemToEdit.QuotationLines.IndexOf(SelectedLine) > 0)
            {
                return true;
            }
        }
        return false;
    }

    private void MoveUpQuotationLine()
    {
        if (SelectedLine != null && ItemToEdit != null && ItemToEdit.QuotationLines != null)
        {
            var indexInList = ItemToEdit.QuotationLines.IndexOf(SelectedLine);
            if (indexInList > 0)
            {
                // Swaps only the single line with its predecessor, ignoring nesting; the
                // with-level variant below moves whole blocks.
                ItemToEdit.QuotationLines.Move(indexInList, indexInList - 1);
                RefreshLevelsTexts();
                RefreshLevelsCommands();
            }
        }
    }

    public RelayCommand MoveUpQuotationLineWithLevelCommand =>
        moveUpQuotationLineWithLevelCommand ??= new RelayCommand(MoveUpQuotationLineWithLevel, CanMoveUpQuotationLineWithLevel);

    /// <summary>
    /// At level 0, any line after the first can move up. At a deeper level, the search walks
    /// backwards to the nearest line one level higher, and moving is allowed only if at least one
    /// line sits between that line and the selected one.
    /// </summary>
    private bool CanMoveUpQuotationLineWithLevel()
    {
        if (SelectedLine != null && ItemToEdit != null && ItemToEdit.QuotationLines != null)
        {
            if (SelectedLine.LineLevel == 0)
            {
                if (ItemToEdit.QuotationLines.IndexOf(SelectedLine) > 0)
                {
                    return true;
                }
            }
            else
            {
                var indexInList = ItemToEdit.QuotationLines.IndexOf(SelectedLine);
                // Take(indexInList) keeps only earlier lines, and Reverse makes FirstOrDefault
                // return the closest one.
                var lineToMove = ItemToEdit.QuotationLines.Skip(0).Take(indexInList).Reverse().FirstOrDefault(o => o.LineLevel == SelectedLine.LineLevel - 1);
                if (lineToMove != null && ItemToEdit.QuotationLines.IndexOf(lineToMove) < (indexInList - 1))
                {
                    return true;
                }
            }
        }
        return false;
    }

    private void MoveUpQuotationLineWithLevel()
    {
        if (SelectedLine != null && ItemToEdit != null && ItemToEdit.QuotationLines != null && CanMoveUpQuotationLineWithLevel())
        {
            var indexInList = ItemToEdit.QuotationLines.IndexOf(SelectedLine);
            // The target position is the nearest earlier line of the same level; with none found
            // the target is the current index, so the moves leave the order unchanged.
            var lineBeforeToMove = ItemToEdit.QuotationLines.Skip(0).Take(indexInList).Reverse().FirstOrDefault(o => o.LineLevel == SelectedLine.LineLevel);

            var movedWithLevelIndexFirst = lineBeforeToMove != null ? ItemToEdit.QuotationLines.IndexOf(lineBeforeToMove) : indexInList;
            // The block ends before the first later line whose level is not deeper than the
            // selected one, or at the end of the list.
            var lineAfterToMove = ItemToEdit.QuotationLines.Skip(indexInList + 1).FirstOrDefault(o => o.LineLevel <= SelectedLine.LineLevel);
            var movedWithLevelIndexEnd = lineAfterToMove != null ? ItemToEdit.QuotationLines.IndexOf(lineAfterToMove) : ItemToEdit.QuotationLines.Count;
            var movedWithLevelDecal = 0;
            // Example with levels A0,B1,C2,D1,E2,F0 and D selected: the target is B at 1 and the
            // end is F at 5. Move(3,1) then Move(4,2) gives A,D,E,B,C,F. Each forward move shifts
            // the lines in between down by one, so the next block line is always at
            // movedFirstIndex plus one.
            for (var movedFirstIndex = indexInList; movedFirstIndex < movedWithLevelIndexEnd; movedFirstIndex++)
            {
                ItemToEdit.QuotationLines.Move(movedFirstIndex, movedWithLevelIndexFirst + movedWithLevelDecal);
                movedWithLevelDecal++;
            }
            RefreshLevelsTexts();
            RefreshLevelsCommands();
        }
    }

    public RelayCommand MoveDownQuotationLineCommand =>
        moveDownQuotationLineCommand ??= new RelayCommand(MoveDownQuotationLine, CanMoveDownQuotationLine);

    private bool CanMoveDownQuotationLine()
    {
        // True when the selected line is in the list and is not the last one.
        if (SelectedLine != null && ItemToEdit != null && ItemToEdit.QuotationLines != null && ItemToEdit.QuotationLines.IndexOf(SelectedLine) < ItemToEdit.QuotationLines.Count - 1)
        {
            return true;
        }
        return false;
    }

    private void MoveDownQuotationLine()
    {
        if (SelectedLine != null && ItemToEdit != null && ItemToEdit.QuotationLines != null)
        {
            var indexInList = ItemToEdit.QuotationLines.IndexOf(SelectedLine);
            if (indexInList < ItemToEdit.QuotationLines.Count - 1)
            {
                ItemToEdit.QuotationLines.Move(indexInList, indexInList + 1);
                RefreshLevelsTexts();
                RefreshLevelsCommands();
            }
        }
    }

    public RelayCommand MoveDownQuotationLineWithLevelCommand =>
        moveDownQuotationLineWithLevelCommand ??= new RelayCommand(MoveDownQuotationLineWithLevel, CanMoveDownQuotationLineWithLevel);

    /// <summary>
    /// At level 0, true if any later level-0 line exists. At a deeper level, only lines up to the
    /// next line one level higher are searched, so the selected line can only swap with a sibling
    /// under the same parent.
    /// </summary>
    private bool CanMoveDownQuotationLineWithLevel()
    {
        if (SelectedLine != null && ItemToEdit != null && ItemToEdit.QuotationLines != null)
        {
            if (SelectedLine.LineLevel == 0)
            {
                var indexInList = ItemToEdit.QuotationLines.IndexOf(SelectedLine);
                if (ItemToEdit.QuotationLines.Skip(indexInList + 1).FirstOrDefault(o => o.LineLevel == SelectedLine.LineLevel) != null)
                {
                    return true;
                }
            }
            else
            {
                var indexInList = ItemToEdit.QuotationLines.IndexOf(SelectedLine);
                var lineAfterLevel = ItemToEdit.QuotationLines.Skip(indexInList + 1).FirstOrDefault(o => o.LineLevel == SelectedLine.LineLevel-1);
                var movedWithLevelTindexEnd = lineAfterLevel != null ? ItemToEdit.QuotationLines.IndexOf(lineAfterLevel) : ItemToEdit.QuotationLines.Count;

                // Example with P0,A1,a2,B1,Q0 and A selected: the bound is Q at 4, and the range
                // Skip(2).Take(2) holds a and B, where B matches the level.
                if (ItemToEdit.QuotationLines.Skip(indexInList + 1).Take(movedWithLevelTindexEnd-indexInList-1).FirstOrDefault(o => o.LineLevel == SelectedLine.LineLevel) != null)
                {
                    return true;
                }
            }
        }
        return false;
    }

    private void MoveDownQuotationLineWithLevel()
    {
        if (SelectedLine != null && ItemToEdit != null && ItemToEdit.QuotationLines != null && CanMoveDownQuotationLineWithLevel())
        {
            var indexInList = ItemToEdit.QuotationLines.IndexOf(SelectedLine);
            // The next line of the same level is the sibling whose block the selected block will
            // jump over.
            var lineAfterWithLevel = ItemToEdit.QuotationLines.Skip(indexInList + 1).FirstOrDefault(o => o.LineLevel == SelectedLine.LineLevel);
            var movedWithLevelIndexFirst = lineAfterWithLevel != null ? ItemToEdit.QuotationLines.IndexOf(lineAfterWithLevel) : indexInList;
            // The sibling's block ends before the first line after the sibling with an equal or
            // lower level, or at the list end.
            var lineAfterLevel = ItemToEdit.QuotationLines.Skip(movedWithLevelIndexFirst + 1).FirstOrDefault(o => o.LineLevel <= SelectedLine.LineLevel);
            var movedWithLevelIndexEnd = lineAfterLevel != null ? ItemToEdit.QuotationLines.IndexOf(lineAfterLevel) : ItemToEdit.QuotationLines.Count;

            var movedWithLevelDecal = 0;
            // Moves the selected block line by line, last line first, to just before the sibling
            // block's end. With P0,A1,a2,B1,b2,Q0 and A selected, Move(2,4) then Move(1,3) gives
            // P,B,b,A,a,Q. Going backwards keeps the lower indices still to be moved unaffected by
            // each move.
            for (var movedFirstIndex = movedWithLevelIndexFirst - 1; movedFirstIndex >= indexInList; movedFirstIndex--)
            {
                ItemToEdit.QuotationLines.Move(movedFirstIndex, movedWithLevelIndexEnd - 1 - movedWithLevelDecal);
                movedWithLevelDecal++;
            }
            RefreshLevelsTexts();
            RefreshLevelsCommands();
        }
    }

    /// <summary>
    /// Unlike the commands above, this one receives the line to change as its command parameter
    /// instead of reading SelectedLine.
    /// </summary>
    public RelayCommand<BQuotationLineToEdit> LineLevelMinusCommand =>
        lineLevelMinusCommand ??= new RelayCommand<BQuotationLineToEdit>(LineLevelMinus, CanLineLevelMinus);
    #endregion
}
