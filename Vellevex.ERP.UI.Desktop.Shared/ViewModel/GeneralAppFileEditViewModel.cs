/*
 * Edits the metadata of one general application file, either a new file taken from a path on disk
 * or an existing record loaded by id. The overrides build a new item from the file path, fetch an
 * existing item, and save ItemToEdit through the service manager.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.AppFile;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public class GeneralAppFileEditViewModel : AppFileEditViewModelBase<BGeneralAppFileToEdit>
    {
        #region Constructor

        public GeneralAppFileEditViewModel(string newFilePath)
            : base(null, newFilePath)
        { }

        public GeneralAppFileEditViewModel(int appFileId)
            : base(null, appFileId)
        { }

        #endregion

        #region Base overrided

        protected override BGeneralAppFileToEdit? BuildItemToEdit()
        {
            // Without a new file path there is nothing to build.
            if (newElementAppFile == null)
                return null;

            var itemToEdit = new BGeneralAppFileToEdit();

            itemToEdit.Size = Fenvanex.Framework.Net.Tools.FileTools.GetSize(newElementAppFile.Item2);
            itemToEdit.CreatedDate = DateTime.Now;
            // For report.pdf, Extension is ".pdf" with the dot included and Name is "report";
            // CreatedDate is in local time.
            itemToEdit.Extension = Path.GetExtension(newElementAppFile.Item2);
            itemToEdit.Name = Path.GetFileNameWithoutExtension(newElementAppFile.Item2);
            // All three default-document flags start false for a new file.
            itemToEdit.IsInvoiceDefault = false;
            itemToEdit.IsQuotationDefault = false;
            itemToEdit.IsMergedDefault = false;

            return itemToEdit;
        }

        protected override async Task<BGeneralAppFileToEdit?> GetAppFileForEditAsync()
            => elementAppFileToLoad != null
                ? await _serviceManager.GetGeneralAppFileForEditAsync(elementAppFileToLoad.Item2)
                : null;

        protected override async Task<BaseSaveResponse?> SaveElementAppFileAsync()
            => ItemToEdit != null
                ? await _serviceManager.SaveGeneralAppFileAsync(ItemToEdit)
                : null;

        #endregion
    }
}
