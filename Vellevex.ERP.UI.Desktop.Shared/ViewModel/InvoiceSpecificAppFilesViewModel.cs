/*
 * Lists the files attached to one invoice and lets the user add, edit or delete them through the
 * shared file edit dialog. Every search fetches the whole list for the stored invoice id. Add and
 * edit each open an InvoiceSpecificAppFileEditViewModel as a modal window and refresh the list
 * only when the dialog returns a non-null result. Delete asks for confirmation before calling the
 * service.
 */
using CommunityToolkit.Mvvm.Input;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.Extensions;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;

public partial class InvoiceSpecificAppFilesViewModel : ListViewModelBase<InvoiceSpecificAppFileToList>
{
    /// <summary>
    /// Both fields are set only by the two-argument constructor and stay at their defaults with the
    /// parameterless one.
    /// </summary>
    readonly int InvoiceId;
    readonly InvoiceState InvoiceState;

    #region Collections

    /// <summary>
    /// A new array is built on each read, and the second value of each pair is the label shown to
    /// the user.
    /// </summary>
    public override IReadOnlyList<SortMemberValue> SortMembers => new SortMemberValue[]
    {
            new SortMemberValue(nameof(InvoiceSpecificAppFileToList.Name), "Nom du fichier"),
            new SortMemberValue(nameof(InvoiceSpecificAppFileToList.Extension), "Extension"),
            new SortMemberValue(nameof(InvoiceSpecificAppFileToList.Size), "Taille")
    };

    #endregion

    #region Methods

    public InvoiceSpecificAppFilesViewModel() { }

    public InvoiceSpecificAppFilesViewModel(int invoiceId, InvoiceState invoiceState)
    {
        InvoiceId = invoiceId;
        InvoiceState = invoiceState;
    }

    /// <summary>
    /// The filter and paging of the list base are ignored here: the search passes a null second
    /// argument and PaginationRequest.Empty, so only InvoiceId limits the results.
    /// </summary>
    public override async Task<BaseSearchResponse<InvoiceSpecificAppFileToList>> SearchCoreAsync()
    {
        return await _serviceManager.GetInvoiceSpecificAppFileSearchAsync(InvoiceId, null, PaginationRequest.Empty);
    }

    protected override async Task AddAsync()
    {
        // Passing null makes AddFileAsync ask the user to pick a file.
        await AddFileAsync(null);
    }

    [RelayCommand]
    private async Task AddFileAsync(string? newFile)
    {
        // A file passed to the command is used as is, and otherwise the system file picker
        // supplies one.
        if (string.IsNullOrWhiteSpace(newFile))
        {
            newFile = FileExtensions.GetFileOnSystem();
        }

        // If the picker is cancelled and leaves no path, no dialog opens. A new file is marked as
        // included in the composition only while the invoice is in the Waiting state.
        if (!string.IsNullOrWhiteSpace(newFile) && await ShowAsWindowDialogAsync<AppFileEditView, BInvoiceSpecificAppFileToEdit>(new InvoiceSpecificAppFileEditViewModel(InvoiceId, InvoiceState == InvoiceState.Waiting, newFile)) != null)
        {
            RefreshCommand.Execute(null);
        }
    }

    protected override async Task EditAsync(InvoiceSpecificAppFileToList obj)
    {
        // When no item is passed, the current selection is used.
        obj ??= SelectedItem;
        if (obj != null)
        {
            // Items without an InvoiceId cannot be opened, because the edit dialog needs both ids.
            if (obj.InvoiceId.HasValue)
            {
                if (await ShowAsWindowDialogAsync<AppFileEditView, BInvoiceSpecificAppFileToEdit>(new InvoiceSpecificAppFileEditViewModel(obj.InvoiceId.Value, obj.Id)) != null)
                {
                    RefreshCommand.Execute(null);
                }
            }
        }
    }

    protected override async Task DeleteAsync(InvoiceSpecificAppFileToList? obj)
    {
        if (obj is null) obj = SelectedItem;
        if (obj != null)
        {
            if (obj.InvoiceId.HasValue)
            {
                // The text inside the quotes names the file in the confirmation message, and the
                // delete call runs only through this callback.
                await ConfirmDeletionAndActAsync($"le fichier '{obj.NameWithExtension}'", async () =>
                {
                    await _serviceManager.DeleteInvoiceSpecificAppFileAsync(obj.InvoiceId.Value, obj.Id);
                });
            }
        }
    }

    protected override void OnSelectionChanged()
    {
    }

    protected override async Task<object> RefreshCoreAsync()
    {
        // No extra refresh data is produced, so the result is always null.
        return await Task.FromResult(default(object));
    }

    #endregion
}
