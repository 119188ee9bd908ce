/*
 * Builds and saves the edit model for a file attached to a nomenclature. A new file is described
 * from its path on disk, while an existing one is fetched from the service. Both cases go through
 * overrides that the generic edit base calls, and each override returns null when it lacks the
 * data it needs.
 */
using Fenvanex.Framework.Net.Tools;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;
using Vellevex.ERP.Model.Service.Article;
using System.Threading.Tasks;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;


internal class NomenclatureAppFileEditViewModel : AppFileEditViewModelBase<BNomenclatureAppFileToEdit>
{
   
    public NomenclatureAppFileEditViewModel(int nomenclatureId, string newFilePath) : base(nomenclatureId, newFilePath)
    {
    }

    public NomenclatureAppFileEditViewModel(int nomenclatureId, int appFileId) : base(nomenclatureId, appFileId)
    {
    }

    /// <summary>
    /// Item2 holds the path and Item1 the nomenclature id. For "C:\docs\plan.pdf", Extension
    /// becomes ".pdf" and Name becomes "plan".
    /// </summary>
    protected override BNomenclatureAppFileToEdit BuildItemToEdit()
    {
        if (newElementAppFile == null)
            return null;
        else
        {
            return new BNomenclatureAppFileToEdit()
            {
                Size = FileTools.GetSize(newElementAppFile.Item2!),
                CreatedDate = System.DateTime.Now,
                Extension = System.IO.Path.GetExtension(newElementAppFile.Item2!),
                Name = System.IO.Path.GetFileNameWithoutExtension(newElementAppFile.Item2!),
                NomenclatureId = newElementAppFile.Item1
            };
        }
    }

    protected override async Task<BNomenclatureAppFileToEdit?> GetAppFileForEditAsync()
    {
        // This is null when the tuple or its Item1 is null, and then no service call is made.
        if(elementAppFileToLoad?.Item1 != null)
         return await _serviceManager.GetNomenclatureAppFileForEditAsync(elementAppFileToLoad.Item1.Value,elementAppFileToLoad.Item2);
        else
            return null;

    }

    protected override async Task<BaseSaveResponse?> SaveElementAppFileAsync()
    {
        // Without an item there is nothing to send, so null comes back instead of a save response.
        if (ItemToEdit != null)
            return await _serviceManager.SaveNomenclatureAppFileAsync(ItemToEdit);
        else
            return null;
    }
}
