/*
 * Lists the files attached to one nomenclature and opens the shared file edit dialog to add or
 * edit them. Adding can take a path directly or ask the user to pick a file. Edit and delete fall
 * back to the selected row when no item is passed. They skip rows whose NomenclatureId is null.
 * Add and edit reload the list only when the dialog returns a non-null result.
 */
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Fenvanex.Framework.Net.Tools;
using Vellevex.ERP.UI.Desktop.Shared.Extensions;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;


internal partial class NomenclatureAppFilesViewModel : ListViewModelBase<NomenclatureAppFileToList>
{

    #region Variables


    /// <summary>
    /// This is set once in the constructor. It scopes every search and is given to the edit view
    /// models for new files.
    /// </summary>
    private readonly int NomenclatureId;

    #endregion

    #region Properties

    /// <summary>
    /// A new array is built on each read. Members are named with nameof, so they follow renames of
    /// the list properties.
    /// </summary>
    public override IReadOnlyList<SortMemberValue> SortMembers =>
        new SortMemberValue[] { new(nameof(NomenclatureAppFileToList.Name), "Nom du fichier"),
            new(nameof(NomenclatureAppFileToList.Extension), "Extension"),
            new(nameof(NomenclatureAppFileToList.Size), "Taille") };

    #endregion

    #region Constructors
    public NomenclatureAppFilesViewModel(int nomenclatureId)
    {
      
        NomenclatureId = nomenclatureId;        
    }

    protected override void OnSelectionChanged()
    {
        
    }

    /// <summary>
    /// Every search passes null as the second argument and PaginationRequest.Empty for paging.
    /// </summary>
    public override async Task<BaseSearchResponse<NomenclatureAppFileToList>?> SearchCoreAsync()
        => await _serviceManager.GetNomenclatureAppFileSearchAsync(NomenclatureId, null, PaginationRequest.Empty);

    protected override async Task AddAsync()
    {
        await AddFileAsync(null);
    }

    /// <summary>
    /// The toolkit generates an AddFileCommand from this method. A null or blank path opens the
    /// file picker first. If the picker also yields a blank path, no dialog is shown.
    /// </summary>
    [RelayCommand]
    private async Task AddFileAsync(string? newFile)
    {
        if (string.IsNullOrWhiteSpace(newFile))
        {
            newFile = FileExtensions.GetFileOnSystem();
        }

        if (!string.IsNullOrWhiteSpace(newFile))
        {
            var editVM = new NomenclatureAppFileEditViewModel(NomenclatureId, newFile);

            var result = await ShowAsWindowDialogAsync<AppFileEditView, BNomenclatureAppFileToEdit>(editVM);
            if (result != null)
                RefreshCommand.Execute(null);
        }
    }

    protected override async Task EditAsync(NomenclatureAppFileToList? obj)
    {
        obj ??= SelectedItem;
        if (obj != null)
        {
            if (obj.NomenclatureId != null)
            {
                // The id comes from the row itself rather than from the NomenclatureId field.
                var editVM = new NomenclatureAppFileEditViewModel((obj.NomenclatureId!).Value, obj.Id);

                var result = await ShowAsWindowDialogAsync<AppFileEditView, BNomenclatureAppFileToEdit>(editVM);
                if (result != null)
                    RefreshCommand.Execute(null);
            }
        }
    }

    protected override async Task DeleteAsync(NomenclatureAppFileToList? obj)
    {
        if (obj == null)
            obj = SelectedItem;

        if (obj != null)
        {
            if (obj.NomenclatureId != null)
            {
                // The quoted name is inserted into the confirmation text. The service delete runs
                // only inside the callback.
                await ConfirmDeletionAndActAsync($"le fichier '{obj.NameWithExtension}'", async ()=>
                {
                    await _serviceManager.DeleteNomenclatureAppFileAsync(obj.NomenclatureId!.Value, obj.Id);
                });
            }
        }
    }

    #endregion

    #region Commands

    protected override async Task<object?> RefreshCoreAsync()
    {
        // This always yields null.
        return await Task.FromResult<object?>(null);
        
    }
    #endregion Commands
}
