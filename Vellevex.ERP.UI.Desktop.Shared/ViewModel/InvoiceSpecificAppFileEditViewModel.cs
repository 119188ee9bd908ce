/*
 * Builds and saves the record for one file attached to one invoice, used by the edit dialog either
 * for a file just picked from disk or for an existing record. The base constructors take either a
 * file path or a record id. BuildItemToEdit turns the picked file into a new record, and
 * GetAppFileForEditAsync loads an existing one. SaveElementAppFileAsync sends the current
 * ItemToEdit to the service.
 */
using System.IO;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;

internal class InvoiceSpecificAppFileEditViewModel : AppFileEditViewModelBase<BInvoiceSpecificAppFileToEdit>
{
    /// <summary>
    /// Set only by the new-file constructor, so it stays false when an existing file is opened for
    /// editing.
    /// </summary>
    private readonly bool IsIncludedInComposition;
    public InvoiceSpecificAppFileEditViewModel(int invoiceId, bool isIncludedInComposition, string newFilePath) : base(invoiceId, newFilePath)
    {
        IsIncludedInComposition = isIncludedInComposition;
    }

    public InvoiceSpecificAppFileEditViewModel(int invoiceId, int appFileId) : base(invoiceId, appFileId)
    {
    }

    protected override BInvoiceSpecificAppFileToEdit? BuildItemToEdit()
    {
        // Null means no new file was supplied, so there is nothing to build.
        if (newElementAppFile == null) return null;

        // Size, extension and name all come from the path in Item2, and Item1 becomes InvoiceId.
        return new BInvoiceSpecificAppFileToEdit()
        {
            Size = Fenvanex.Framework.Net.Tools.FileTools.GetSize(newElementAppFile.Item2),
            CreatedDate = DateTime.Now,
            Extension = Path.GetExtension(newElementAppFile.Item2),
            Name = Path.GetFileNameWithoutExtension(newElementAppFile.Item2),

            InvoiceId = newElementAppFile.Item1,
            IsIncludedInComposition = IsIncludedInComposition
        };
    }

    protected override async Task<BInvoiceSpecificAppFileToEdit?> GetAppFileForEditAsync()
    {
        // With no id to load, this returns null without calling the service.
        return elementAppFileToLoad?.Item1 is null ? null : await _serviceManager.GetInvoiceSpecificAppFileForEditAsync(elementAppFileToLoad.Item1.Value, elementAppFileToLoad.Item2);
    }

    protected override async Task<BaseSaveResponse?> SaveElementAppFileAsync()
    {
        // Nothing is sent while ItemToEdit is null, and the caller then gets null rather than a
        // response.
        return ItemToEdit is null ? null : await _serviceManager.SaveInvoiceSpecificAppFileAsync(ItemToEdit);
    }

}
