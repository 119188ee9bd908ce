/*
 * Backs the print settings screen. Each refresh rebuilds two child view models, one for general
 * files and one for invoice dunning settings, and starts each one's own refresh. Commands open
 * per-document-type editor windows for print layout, numbering and invoice settings, and their
 * can-execute rules limit which types each editor accepts. The view model is also a drag-and-drop
 * target: files dragged in are accepted as copies, and the first dropped path goes to the files
 * view model's add command.
 */
using System.Collections.Specialized;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using GongSolutions.Wpf.DragDrop;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Desktop.Shared.View;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;

public partial class PrintSettingsViewModel : ViewModelBase, IDropTarget
{
    /// <summary>
    /// Filled on the first read of AllDocumentTypes and cached afterwards.
    /// </summary>
    List<Tuple<DocumentType, string>> allDocumentTypes;

    [ObservableProperty]
    GeneralAppFilesViewModel? filesVM;

    [ObservableProperty]
    InvoiceDunningSettingsViewModel? invoiceDunningSettingsVM;
    
    const int FILETABINDEX = 1;
    
    #region CONSTRUCTORS

    public PrintSettingsViewModel() : base() {}


    #endregion

    #region PROPERTIES

    public override System.Windows.Media.Geometry ViewGeometry => ViewModelBase.FindGeometry("PrinterPosWrenchOutline");

    public override string ViewTitle => "Paramètres des impressions";

    #endregion

    #region METHODS

    /// <summary>
    /// Both children are replaced on every refresh, so any state held by the previous instances is
    /// dropped. Their refreshes are started through the void Execute and are not awaited, so this
    /// method does not wait for their data to load.
    /// </summary>
    protected override Task<object?> RefreshCoreAsync()
    {
        InitFiles();
        InitInvoiceDunningSettings();
        return Task.FromResult((object?)null);
    }

    protected override async Task OnLoadedAsync()
    {
        await RefreshCommand.ExecuteAsync(null);
    }

    /// <summary>
    /// The ??= means the enum list is built once per instance and then reused.
    /// </summary>
    public List<Tuple<DocumentType, string>> AllDocumentTypes => allDocumentTypes ??= Enums.DocumentType_GetAll();

    [RelayCommand(CanExecute = nameof(CanEditPrintSetting))]
    public async Task EditPrintSetting(DocumentType documentType)
    {
        PrintSettingEditViewModel editVM = new(documentType);
        await ShowAsWindowAsync<PrintSettingEditView>(editVM);
    }

    public bool CanEditPrintSetting(DocumentType documentType)
    {
        return true;
    }
    /// <summary>
    /// The can-execute rule rejects a null parameter and Payment, so the command is disabled for
    /// those; Invoice, for example, enables it. The null check in the body repeats that guard for
    /// direct calls.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanEditNumberingSettings))]
    async Task EditNumberingSettings(DocumentType? documentType)
    {
        if (documentType != null)
        {
            NumberingEditViewModel editVM = new(documentType.Value);
            await ShowAsWindowAsync<NumberingEditView>(editVM);
        }
    }

    bool CanEditNumberingSettings(DocumentType? documentType)
    {
        return documentType != null && documentType != DocumentType.Payment;
    }
    [RelayCommand(CanExecute = nameof(CanEditInvoiceSettings))]
    async Task EditInvoiceSettings(DocumentType? documentType)
    {
        if (documentType != null)
        {
            // The editor receives no document type. The parameter only decides whether the command
            // is available, and that is true only for Invoice.
            InvoiceSettingsEditViewModel editVM = new();
            await ShowAsWindowAsync<InvoiceSettingsEditView>(editVM);
        }
    }

    bool CanEditInvoiceSettings(DocumentType? documentType)
    {
        return documentType != null && documentType == DocumentType.Invoice;
    }

    void InitFiles()
    {
        FilesVM = new GeneralAppFilesViewModel();
        FilesVM?.RefreshCommand?.Execute(null);
    }
    void InitInvoiceDunningSettings()
    {
        InvoiceDunningSettingsVM = new InvoiceDunningSettingsViewModel();
        InvoiceDunningSettingsVM?.RefreshCommand?.Execute(null);
    }

    #endregion

    #region DRAG N DROP
    /// <summary>
    /// The insert adorner is set for every drag. The effect becomes Copy only when the payload
    /// exposes a file drop list; otherwise Effects is left as it was.
    /// </summary>
    public void DragOver(IDropInfo dropInfo)
    {
        dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
        System.Windows.IDataObject? data = dropInfo.Data as System.Windows.IDataObject;
        bool fileDropCheck = (data?.GetDataPresent(System.Windows.DataFormats.FileDrop)) == true;
        if (fileDropCheck == true)
        {
            dropInfo.Effects = System.Windows.DragDropEffects.Copy;
        }
    }

    public void Drop(IDropInfo dropInfo)
    {
        // Only a System.Windows.DataObject that carries a file drop list is handled; any other
        // payload is ignored.
        if(dropInfo.Data is System.Windows.DataObject dataObject && dataObject.ContainsFileDropList())
        {
            StringCollection strings = dataObject.GetFileDropList();
            if(strings.Count > 0)
            {
                // Only the first path is used, so the rest of a multi-file drop is ignored, and a
                // blank path is skipped.
                var path = strings[0];
                if (!string.IsNullOrWhiteSpace(path))
                {
                    FilesVM?.AddFileCommand?.Execute(path);
                }
            }                
        }
    }
    #endregion

}
