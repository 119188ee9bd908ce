/*
 * Lists general application files, sortable by name, extension or size, and opens
 * GeneralAppFileEditViewModel as a modal dialog to add or edit one. The list is refreshed after a
 * dialog returns a non-null result and left as is otherwise. The class is partial because
 * CommunityToolkit's [RelayCommand] generates an AddFileCommand from AddFileAsync, which takes an
 * optional file path.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.Extensions;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;
using Vellevex.ERP.UI.Shared.Services;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public partial class GeneralAppFilesViewModel: ListViewModelBase<GeneralAppFileToList>
    {
        #region Properties

        public override IReadOnlyList<SortMemberValue> SortMembers
            => new[] { new SortMemberValue(nameof(GeneralAppFileToList.Name), "Nom du fichier"), new SortMemberValue(nameof(GeneralAppFileToList.Extension), "Extension"), new SortMemberValue(nameof(GeneralAppFileToList.Size), "Taille") };

        #endregion Properties

        #region Constructor

        public GeneralAppFilesViewModel()
        { }

        #endregion Constructor

        #region SearchCoreAsync

        public async override Task<BaseSearchResponse<GeneralAppFileToList>> SearchCoreAsync()
        {
            // Passes only the text filter and PaginationRequest.Empty, unlike the category lists,
            // which also pass an active filter and the base's pagination request.
            return await _serviceManager.GetGeneralAppFileSearchAsync(Filter, PaginationRequest.Empty);
        }

        #endregion SearchCoreAsync

        #region Commands

        #region Add commands

        protected override async Task AddAsync()
        {
            // The base add action supplies no path, so a file is requested through
            // GetFileOnSystem.
            await AddFileAsync(null);
        }

        [RelayCommand]
        private async Task AddFileAsync(string? newFile)
        {
            // A blank or missing path falls back to FileExtensions.GetFileOnSystem; if that also
            // yields nothing, no dialog opens.
            if (string.IsNullOrWhiteSpace(newFile))
                newFile = Extensions.FileExtensions.GetFileOnSystem();

            if (!string.IsNullOrWhiteSpace(newFile))
            {
                var viewModel = new GeneralAppFileEditViewModel(newFilePath: newFile);
                var result = await this.ShowAsWindowDialogAsync<GeneralAppFileEditView, BGeneralAppFileToEdit>(viewModel);
                if (result != null)
                {
                    // Execute returns void, so the refresh is started but not awaited, and this
                    // method can finish before the list reloads.
                    base.RefreshCommand.Execute(null);
                }
            }
        }

        #endregion Add commands

        #region Edit commands

        protected override async Task EditAsync(GeneralAppFileToList? obj)
        {
            obj ??= SelectedItem;
            if (obj != null)
            {
                // Opens the dialog with only the record's id; the edit view model loads the rest.
                var viewModel = new GeneralAppFileEditViewModel(obj.Id);
                var result = await this.ShowAsWindowDialogAsync<GeneralAppFileEditView, BGeneralAppFileToEdit>(viewModel);
                if (result != null)
                {
                    base.RefreshCommand.Execute(null);
                }
            }
        }

        #endregion Edit commands

        #region Delete commands

        protected override async Task DeleteAsync(GeneralAppFileToList? obj)
        {
            obj = obj ?? base.SelectedItem;
            if (obj != null)
            {
                // Labels the confirmation with the file's full name, extension included.
                await ConfirmDeletionAndActAsync($"le fichier '{obj.NameWithExtension}'", async () =>
                {
                    await _serviceManager.DeleteGeneralAppFileAsync(obj.Id);
                });
            }


        }

        #endregion Delete commands

        #endregion Commands

        #region UpdateButtonsAndCommandsCanExecute

        /// <summary>
        /// Selection changes need no handling beyond the base's.
        /// </summary>
        protected override void OnSelectionChanged()
        {
        }

        protected override async Task<object?> RefreshCoreAsync()
        {
            // Returns null without calling the service; the listing query lives in
            // SearchCoreAsync.
            return await Task.FromResult((object?)null);
        }

        #endregion UpdateButtonsAndCommandsCanExecute
    }
}
