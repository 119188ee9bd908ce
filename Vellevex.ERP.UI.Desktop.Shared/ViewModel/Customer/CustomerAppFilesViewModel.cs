/*
 * Shows the app files attached to one customer, and opens an edit dialog to add a new file or
 * change an existing one. The search asks the service for every file of the customer, with no text
 * filter and an empty pagination request. When an add or edit dialog closes with a non-null
 * result, RefreshCommand runs to reload the list. Deletion goes through a confirmation prompt
 * before the service delete call.
 */
using CommunityToolkit.Mvvm.Input;
using System.Net.Http.Json;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.Model.Service.Base;
using CommunityToolkit.Mvvm.Messaging;
using Vellevex.ERP.UI.Shared.Model;
using Vellevex.ERP.UI.Desktop.Shared.Extensions;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel.Customer;

internal partial class CustomerAppFilesViewModel(int customerId) : ListViewModelBase<CustomerAppFileToList>
{
    /// <summary>
    /// Captured from the primary constructor; it scopes the search and is given to the dialog for
    /// new files.
    /// </summary>
    private readonly int CustomerId = customerId;

    public override IReadOnlyList<SortMemberValue> SortMembers => new[] {
        new SortMemberValue(nameof(CustomerAppFileToList.Name), "Nom du fichier"),
        new SortMemberValue(nameof(CustomerAppFileToList.Extension), "Extension"),
        new SortMemberValue(nameof(CustomerAppFileToList.Size), "Taille")
    };

    public override async Task<BaseSearchResponse<CustomerAppFileToList>> SearchCoreAsync()
    {
        return await _serviceManager.GetCustomerAppFileSearchAsync(CustomerId, null, PaginationRequest.Empty);
    }

    protected override async Task AddAsync()
    {
        // Passing null makes AddFileAsync ask the user to pick a file from disk.
        await AddFileAsync(null);
    }

    [RelayCommand]
    private async Task AddFileAsync(string? newFile)
    {
        // Ouverture du fichier choisi
        if (string.IsNullOrWhiteSpace(newFile))
            newFile = FileExtensions.GetFileOnSystem();

        // When no path is obtained, for example because the picker returns nothing, no dialog
        // opens and the list stays as it is.
        if (!string.IsNullOrWhiteSpace(newFile))
        {
            var vm = new CustomerAppFileEditViewModel(this.CustomerId, newFile);
            var result = await ShowAsWindowDialogAsync<AppFileEditView, BCustomerAppFileToEdit>(vm);
            if (result is not null)
                RefreshCommand.Execute(null);

        }
    }

    protected override async Task EditAsync(CustomerAppFileToList obj)
    {
        obj ??= SelectedItem;
        if (obj is not null)
            if (obj.CustomerId.HasValue)
            {
                // Items without a CustomerId are skipped. This uses the item's own customer id,
                // not the list's CustomerId field.
                var vm = new CustomerAppFileEditViewModel(obj.CustomerId.Value, obj.Id);
                var result = await ShowAsWindowDialogAsync<AppFileEditView, BCustomerAppFileToEdit>(vm);
                if (result is not null)
                    RefreshCommand.Execute(null);
            }
    }

    protected override async Task DeleteAsync(CustomerAppFileToList obj)
    {
        if (obj is null)
            obj = this.SelectedItem;

        if (obj is not null)
        {
            // A file with no CustomerId is ignored without any message.
            if (obj.CustomerId.HasValue)
                await ConfirmDeletionAndActAsync($"le fichier '{obj.NameWithExtension}'",
                    async () => { await _serviceManager.DeleteCustomerAppFileAsync(obj.CustomerId!.Value, obj.Id); });
        }
    }

    protected override void OnSelectionChanged()
    {
    }

    protected override async Task<object?> RefreshCoreAsync()
    {
        // No extra data is loaded besides the search, so null is returned.
        return await Task.FromResult((object?)null);
    }
}
