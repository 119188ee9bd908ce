using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Office.Interop.Excel;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.DTO.Financial;
using Vellevex.ERP.Model.DTO.Logistic;
using Vellevex.ERP.Model.DTO.Purchasing;
using Vellevex.ERP.Model.DTO.Quotation;
using Vellevex.ERP.Model.Extensions;
using Vellevex.ERP.Model.Service.Document;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Desktop.Shared.Views;
using Vellevex.ERP.UI.Desktop.Shared.Views.Articles;
using Vellevex.ERP.UI.Desktop.Shared.Views.Balances;
using Vellevex.ERP.UI.Desktop.Shared.Views.Common;
using Vellevex.ERP.UI.Desktop.Shared.Views.Customers;
using Vellevex.ERP.UI.Desktop.Shared.Views.Suppliers;
using Vellevex.ERP.UI.Shared;
using Vellevex.ERP.UI.Shared.Extensions;
using Vellevex.ERP.UI.Shared.Extensions.MailHelper;
using Vellevex.ERP.UI.Shared.Model;
using Vellevex.ERP.UI.Shared.WebAPIClients;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;

public partial class QuotationEditViewModel : FormViewModelBase<BQuotationToEdit>
{
    #region Properties

    [ObservableProperty]
    private string manifestationTypeText;

    [ObservableProperty]
    private ObservableCollection<RIBToList> ribs;

    [ObservableProperty]
    private QuotationSpecificAppFilesViewModel quotationSpecificFilesVM;

    #endregion Properties


    #region Commands

    private AsyncRelayCommand createCustomerContractorCommand;
    private AsyncRelayCommand createCustomerBillingCommand;
    private AsyncRelayCommand createCustomerDeliveryCommand;
    private AsyncRelayCommand selectCustomerContractorCommand;
    private AsyncRelayCommand selectCustomerBillingCommand;
    private AsyncRelayCommand selectCustomerDeliveryCommand;
    private RelayCommand eraseCustomersCommand;
    private RelayCommand keepCustomersCommand;
    private AsyncRelayCommand<bool> previewCommand;
    private AsyncRelayCommand<bool> generateCommand;
    private AsyncRelayCommand refreshConflictsCommand;
    private RelayCommand eraseManifestationInformationsCommand;
    private RelayCommand keepManifestationInformationsCommand;
    private RelayCommand refreshCalculCommand;
    private AsyncRelayCommand removeQuotationLineCommand;
    private AsyncRelayCommand<BQuotationLineToEdit> selectDocumentLineItemCommand;
    private AsyncRelayCommand<BQuotationLineToEdit> openNomenclatureSimulationFromLineCommand;
    private AsyncRelayCommand openNomenclatureSimulationCommand;
    private AsyncRelayCommand refreshElementsAppFilesCommand;

    public IAsyncRelayCommand CreateCustomerContractorCommand => createCustomerContractorCommand ??= new AsyncRelayCommand(CreateCustomerContractorAsync);
    public IAsyncRelayCommand CreateCustomerBillingCommand => createCustomerBillingCommand ??= new AsyncRelayCommand(CreateCustomerBillingAsync);
    public IAsyncRelayCommand CreateCustomerDeliveryCommand => createCustomerDeliveryCommand ??= new AsyncRelayCommand(CreateCustomerDeliveryAsync);

    public IAsyncRelayCommand SelectCustomerContractorCommand => selectCustomerContractorCommand ??= new AsyncRelayCommand(SelectCustomerContractorAsync, CanSelectCustomerContractor);
    public IAsyncRelayCommand SelectCustomerBillingCommand => selectCustomerBillingCommand ??= new AsyncRelayCommand(SelectCustomerBillingAsync, CanSelectCustomerBilling);
    public IAsyncRelayCommand SelectCustomerDeliveryCommand => selectCustomerDeliveryCommand ??= new AsyncRelayCommand(SelectCustomerDeliveryAsync, CanSelectCustomerDelivery);

    public IRelayCommand EraseCustomersCommand => eraseCustomersCommand ??= new RelayCommand(EraseCustomers);
    public IRelayCommand KeepCustomersCommand => keepCustomersCommand ??= new RelayCommand(KeepCustomers);
    
    public IAsyncRelayCommand<bool> PreviewCommand => previewCommand ??= new AsyncRelayCommand<bool>(PreviewAsync, _ => CanPreview());
    public IAsyncRelayCommand<bool> GenerateCommand => generateCommand ??= new AsyncRelayCommand<bool>(GenerateAsync, _ => CanGenerate());

    public IAsyncRelayCommand RefreshConflictsCommand => refreshConflictsCommand ??= new AsyncRelayCommand(RefreshConflictsAsync, CanRefreshConflicts);
    public IRelayCommand EraseManifestationInformationsCommand => eraseManifestationInformationsCommand ??= new RelayCommand(EraseManifestationInformations);
    public IRelayCommand KeepManifestationInformationsCommand => keepManifestationInformationsCommand ??= new RelayCommand(KeepManifestationInformations);

    public IRelayCommand RefreshCalculCommand => refreshCalculCommand ??= new RelayCommand(RefreshCalcul, CanRefreshCalcul);
    public IAsyncRelayCommand RemoveQuotationLineCommand => removeQuotationLineCommand ??= new AsyncRelayCommand(RemoveQuotationLineAsync, CanRemoveQuotationLine);

    public IAsyncRelayCommand<BQuotationLineToEdit> SelectDocumentLineItemCommand => selectDocumentLineItemCommand ??= new AsyncRelayCommand<BQuotationLineToEdit>(SelectDocumentLineItemAsync, CanSelectDocumentLineItem);
    public IAsyncRelayCommand<BQuotationLineToEdit> OpenNomenclatureSimulationFromLineCommand => openNomenclatureSimulationFromLineCommand ??= new AsyncRelayCommand<BQuotationLineToEdit>(OpenNomenclatureSimulationFromLineAsync, CanOpenNomenclatureSimulationFromLine);
    public IAsyncRelayCommand OpenNomenclatureSimulationCommand => openNomenclatureSimulationCommand ??= new AsyncRelayCommand(OpenNomenclatureSimulationAsync, CanOpenNomenclatureSimulation);
    public IAsyncRelayCommand RefreshElementsAppFilesCommand => refreshElementsAppFilesCommand ??= new AsyncRelayCommand(RefreshElementsAppFilesAsync);

    #endregion Commands



   

    private void AutoSelectQuotationAppFilesForQuotationLine(QuotationElementAppFileToList qeaf)
    {
        var qaf = ItemToEdit?.QuotationAppFiles?.FirstOrDefault(b => b.AppFileId == qeaf.Id);
        qeaf.IsSelected = qaf is not null;
        qeaf.IsMerged = qaf?.IsMerged ?? false;
    }

    #region Links

    private class LevelIndex
    {
        public short Level { get; set; }
        public int IndexValue { get; set; }
    }

    #endregion Links

    
}
