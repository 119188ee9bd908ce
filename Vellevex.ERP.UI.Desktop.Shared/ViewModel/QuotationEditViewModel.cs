/*
 * Runs the desktop form for composing a new quotation or taking up an existing one, on top of the
 * generic form base that holds a BQuotationToEdit. The constructor seeds the edited item with an
 * optional id and duplicate flag, creates the customer and line providers, and hooks command and
 * property notifications; loading then runs the refresh command. Changes to the edited quotation
 * re-evaluate the customer commands and, for the contractor, billing or delivery customer, start
 * address selection before calling SetCustomerInfos for that role. Saving first prepares the item,
 * which may create a manifestation type and rebuilds the attached file lists, then calls the
 * quotation save service, broadcasts a refresh request when there are no errors and adopts the
 * returned id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using HandyControl.Tools.Extension;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Service.Document;
using Vellevex.ERP.Model.Service.Settings;
using Vellevex.ERP.UI.Desktop.Shared.Messages;
using Vellevex.ERP.UI.Desktop.Shared.Providers;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;

/// <summary>
/// ViewModel pour l'édition des devis (reprise ou nouveau)
/// </summary>
public partial class QuotationEditViewModel : FormViewModelBase<BQuotationToEdit>
{
    #region Properties

    #region Commands
    [ObservableProperty] private CustomerSelectViewModel customerSelectVM;
    [ObservableProperty] private ObservableCollection<ManifestationTypeToList> manifestationTypes;
    /// <summary>
    /// Backing field for SelectedLines, created on first access so that its change handler is
    /// attached exactly once.
    /// </summary>
    ObservableCollection<BQuotationLineToEdit> selectedLines;
    /// <summary>
    /// Element files offered for attachment; only entries with IsSelected set are copied into the
    /// quotation when saving.
    /// </summary>
    [ObservableProperty] private List<QuotationElementAppFileToList> quotationElementAppFiles;
    List<QuotationGeneralAppFileToList> quotationGeneralAppFiles;
    List<NomenclatureSimulationMarginToList> nomenclaturesSimulationsMargins;

    /// <summary>
    /// True when the form was opened to duplicate a quotation; cleared once a save returns an id,
    /// so later saves act on the saved copy.
    /// </summary>
    private bool openForDuplicate;
    /// <summary>
    /// Stored choice that is only consulted while OpenForDuplicate is true; otherwise the public
    /// property reports true regardless.
    /// </summary>
    private bool actionForCustomersAfterDuplicate;
    private bool actionForManifestationAfterDuplicate;
    [ObservableProperty] private decimal? marginTotal;
    [ObservableProperty] private ObservableCollection<UserToList> users;
    [ObservableProperty] private ObservableCollection<VATRateToList> vatRates;
    [ObservableProperty] private string manifestationTypeText;
    [ObservableProperty] private ObservableCollection<RIBToList> ribs;

    /// <summary>
    /// While true, a change of contractor, billing or delivery customer does not start address
    /// selection; it is only read in this file.
    /// </summary>
    private bool _isSelectingAddress;

    private AsyncRelayCommand refreshCustomerContractorCommand;
    private AsyncRelayCommand refreshCustomerBillingCommand;
    private AsyncRelayCommand refreshCustomerDeliveryCommand;
    private AsyncRelayCommand editCustomerContractorCommand;
    private AsyncRelayCommand editCustomerBillingCommand;
    private AsyncRelayCommand editCustomerDeliveryCommand;
    private RelayCommand addQuotationLineCommand;
    private RelayCommand moveUpQuotationLineCommand;
    private RelayCommand moveUpQuotationLineWithLevelCommand;
    private RelayCommand moveDownQuotationLineCommand;
    private RelayCommand moveDownQuotationLineWithLevelCommand;
    private RelayCommand<BQuotationLineToEdit> lineLevelMinusCommand;
    private RelayCommand<BQuotationLineToEdit> lineLevelPlusCommand;
    private AsyncRelayCommand refreshGeneralDocumentsCommand;
    private AsyncRelayCommand refreshNomenclatureSimulationMarginsCommand;
    [ObservableProperty] private QuotationSpecificAppFilesViewModel quotationSpecificFilesVM;
    #endregion Commands

    #region Binding
    public override string ViewTitle
    {
        get
        {
            // Both an id and a non-blank number are needed, so a saved quotation with an empty
            // number still shows the composition title.
            if(ItemToEdit?.Id.HasValue == true && !string.IsNullOrWhiteSpace(ItemToEdit.QuotationNumber))
            {
                return $"Devis n°{ItemToEdit.QuotationNumber}";
            }
            else
            {
                return $"Devis en composition";
            }
        }
    }
    public override string ViewSubtitle
    {
        get
        {
            // Only the presence of an id matters here, so a quotation reopened for duplication
            // still reads as a reprise.
            if(ItemToEdit?.Id.HasValue == true)
            {
                return $"Reprise de devis";
            }
            else
            {
                return $"Nouveau devis";
            }
        }
    }
    public override Geometry ViewGeometry => FindGeometry("FileTableOutline");
    /// <summary>
    /// The form is disabled while a preview or generation runs; Commands_PropertyChanged re-raises
    /// this property when either command changes.
    /// </summary>
    public override bool IsEnabled => base.IsEnabled && !PreviewCommand.IsRunning && !GenerateCommand.IsRunning;
    public ObservableCollection<BQuotationLineToEdit> SelectedLines
    {
        get
        {
            if(selectedLines == null)
            {
                selectedLines = new ObservableCollection<BQuotationLineToEdit>();
                selectedLines.CollectionChanged += SelectedLines_CollectionChanged;
            }
            return selectedLines;
        }
    }
    public BQuotationLineToEdit SelectedLine
    {
        // Returns a line only when exactly one is selected; with zero or two selected lines it
        // yields null.
        get { return SelectedLines.Count != 1 ? null : SelectedLines.SingleOrDefault(); }
        set
        {
            // Assigning null is ignored and leaves a multiple selection intact; any other value
            // replaces the whole selection with that single line.
            if(value != null)
            {
                SelectedLines.Clear();
                SelectedLines.Add(value);
            }
        }
    }
    private void SelectedLines_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // SelectedLine is computed from the collection, so every add, remove or clear must
        // re-announce it and refresh the level commands.
        OnPropertyChanged(nameof(SelectedLine));
        RefreshLevelsCommands();
    }
    public DocumentLineItemsProvider ItemsProvider { get; private set; }
    public CustomersProvider CustomersProvider { get; private set; }
    public List<QuotationGeneralAppFileToList> QuotationGeneralAppFiles
    {
        get { return quotationGeneralAppFiles; }
        set { SetProperty(ref quotationGeneralAppFiles, value); }
    }
    public List<NomenclatureSimulationMarginToList> NomenclaturesSimulationsMargins
    {
        get { return nomenclaturesSimulationsMargins; }
        set { SetProperty(ref nomenclaturesSimulationsMargins, value); }
    }
    public bool OpenForDuplicate
    {
        get { return openForDuplicate; }
        private set
        {
            // SetProperty returns true only on an actual change; the two derived flags depend on
            // OpenForDuplicate, so they are re-announced with it.
            if(SetProperty(ref openForDuplicate, value))
            {
                OnPropertyChanged(nameof(ActionForCustomersAfterDuplicate));
                OnPropertyChanged(nameof(ActionForManifestationAfterDuplicate));
            }
        }
    }
    public bool ActionForCustomersAfterDuplicate
    {
        // Outside duplication this is always true; during duplication it follows the stored flag,
        // e.g. OpenForDuplicate true and flag false gives false.
        get { return !OpenForDuplicate || actionForCustomersAfterDuplicate; }
        private set { SetProperty(ref actionForCustomersAfterDuplicate, value); }
    }
    public bool ActionForManifestationAfterDuplicate
    {
        get { return !OpenForDuplicate || actionForManifestationAfterDuplicate; }
        private set { SetProperty(ref actionForManifestationAfterDuplicate, value); }
    }
    /// <summary>
    /// A null total counts as not positive, and so does zero: 0 gives false, 12.5 gives true.
    /// </summary>
    public bool IsMarginTotalPositive => MarginTotal.HasValue ? MarginTotal.Value > 0 : false;
    /// <summary>
    /// Depends on the margin list having entries, not on MarginTotal being set.
    /// </summary>
    public bool HasMarginTotal => NomenclaturesSimulationsMargins != null && NomenclaturesSimulationsMargins.Count > 0;
    #endregion Binding
    #endregion Properties

    #region Initialisation
    public QuotationEditViewModel(int? quotationId = null, bool openForDuplicate = false) : base()
    {
        // The item starts with only its id; a null id stands for a new quotation.
        ItemToEdit = new BQuotationToEdit() { Id = quotationId };
        OpenForDuplicate = openForDuplicate;

        CustomerSelectVM = new CustomerSelectViewModel();
        ItemsProvider = new DocumentLineItemsProvider(_serviceManager);
        CustomersProvider = new CustomersProvider(_serviceManager);

        // With an id, the specific files view starts in Draft state; InitQuotationSpecificFiles
        // later rebuilds it with the quotation's actual state.
        QuotationSpecificFilesVM = quotationId.HasValue ? new QuotationSpecificAppFilesViewModel(quotationId.Value, QuotationState.Draft) : null;

        PreviewCommand.PropertyChanged += Commands_PropertyChanged;
        GenerateCommand.PropertyChanged += Commands_PropertyChanged;

        // Attached after the constructor's own assignment of ItemToEdit, so this handler reacts
        // only to later replacements of the item.
        PropertyChanged += QuotationEditViewModel_PropertyChanged;
    }

    private void QuotationEditViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if(e.PropertyName == nameof(ItemToEdit) && ItemToEdit != null)
        {
            // Each new edited item gets its margin recalculation event routed to the margin
            // refresh command.
            ItemToEdit.MustRecalculateNomenclaturesSimulationsMarginsEvent += ItemToEdit_MustRecalculateNomenclaturesSimulationsMarginsEvent;
        }
    }

    private void ItemToEdit_MustRecalculateNomenclaturesSimulationsMarginsEvent(object sender, EventArgs e)
    {
        RefreshNomenclatureSimulationMarginsCommand.Execute(null);
    }

    public override string Status
    {
        get
        {
            // A status from the base class takes priority; the running-command message is only
            // shown when the base has nothing to report.
            string result = base.Status;
            if(string.IsNullOrEmpty(result))
            {
                if(PreviewCommand.IsRunning)
                {
                    result = "Préparation de votre devis en cours...";
                }
                else if(GenerateCommand.IsRunning)
                {
                    result = "Préparation de votre devis en cours...";
                }
            }
            return result;
        }
    }
    private void Commands_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Any property change on the preview or generate command, including IsRunning, may change
        // whether the form is enabled and what status it shows.
        base.OnPropertyChanged(nameof(IsEnabled));
        OnPropertyChanged(nameof(Status));
    }

    protected override async Task OnLoadedAsync()
    {
        await RefreshCommand.ExecuteAsync(null);
    }

    public override async void OnItemToEditPropertyChanged(PropertyChangedEventArgs e)
    {
        // Runs on every property change of the item, before the null check, so customer command
        // availability always follows the current state.
        RefreshCustomersCommands();

        if(ItemToEdit != null)
        {
            if(e.PropertyName == nameof(BQuotationToEdit.Customer_Contractor))
            {
                // Address selection is skipped while a selection is already in progress or when
                // the customer was cleared to null.
                if(!_isSelectingAddress && ItemToEdit.Customer_Contractor != null)
                {
                    await SelectAddressForCustomerAsync(SelectCustomersType.Contractor, ItemToEdit.Customer_Contractor);
                    // The three flags pick the role whose information is applied: contractor here,
                    // billing and delivery in the branches below.
                    ItemToEdit.SetCustomerInfos(true, false, false);
                }
            }
            else if(e.PropertyName == nameof(BQuotationToEdit.Customer_Billing))
            {
                if(!_isSelectingAddress && ItemToEdit.Customer_Billing != null)
                {
                    await SelectAddressForCustomerAsync(SelectCustomersType.Billing, ItemToEdit.Customer_Billing);
                    ItemToEdit.SetCustomerInfos(false, true, false);
                }
            }
            else if(e.PropertyName == nameof(BQuotationToEdit.Customer_Delivery))
            {
                if(!_isSelectingAddress && ItemToEdit.Customer_Delivery != null)
                {
                    await SelectAddressForCustomerAsync(SelectCustomersType.Delivery, ItemToEdit.Customer_Delivery);
                    ItemToEdit.SetCustomerInfos(false, false, true);
                }
            }
        }
    }
    private void RefreshCustomersCommands()
    {
        SelectCustomerContractorCommand.NotifyCanExecuteChanged();
        RefreshCustomerContractorCommand.NotifyCanExecuteChanged();
        EditCustomerContractorCommand.NotifyCanExecuteChanged();

        SelectCustomerBillingCommand.NotifyCanExecuteChanged();
        RefreshCustomerBillingCommand.NotifyCanExecuteChanged();
        EditCustomerBillingCommand.NotifyCanExecuteChanged();

        SelectCustomerDeliveryCommand.NotifyCanExecuteChanged();
        RefreshCustomerDeliveryCommand.NotifyCanExecuteChanged();
        EditCustomerDeliveryCommand.NotifyCanExecuteChanged();
    }
    private async Task RefreshUsersAsync()
    {
        UsersSearchResponse userSearchResponse = await _serviceManager.UserSearchAsync();
        // When the service returns nothing or no items, the previous list is kept rather than
        // emptied.
        if(userSearchResponse != null && userSearchResponse.Items != null)
        {
            Users = new ObservableCollection<UserToList>(userSearchResponse.Items);
        }
    }
    private async Task RefreshVATRatesAsync()
    {
        VATRateSearchResponse vatRateSearchResponse = await _serviceManager.VATRatesSearchAsync(null, true);
        if(vatRateSearchResponse != null && vatRateSearchResponse.Items != null)
        {
            VatRates = new ObservableCollection<VATRateToList>(vatRateSearchResponse.Items);
        }
    }
    private async Task RefreshTypesManifestationAsync()
    {
        var response = await _serviceManager.ManifestationTypesSearchAsync();
        if(response != null && response.Items != null)
        {
            ManifestationTypes = new ObservableCollection<ManifestationTypeToList>(response.Items);
        }
    }
    private async Task TryCreateNewManifestationTypeAsync()
    {
        // Nothing happens without an item or with blank text; the typed text always becomes the
        // item's manifestation type name first.
        if(ItemToEdit != null && !string.IsNullOrWhiteSpace(ManifestationTypeText))
        {
            ItemToEdit.ManifestationTypeName = ManifestationTypeText;

            // Looks up the type currently linked to the item; a missing list or unknown id gives
            // null.
            ManifestationTypeToList manifestationType = ManifestationTypes?.FirstOrDefault(o => o.Id == ItemToEdit.ManifestationTypeId);

            // A new type is created when no type matches and the text has at least three
            // characters, or when the text differs from the linked type's label; string equality
            // is case-sensitive, so "salon" against "Salon" also creates one, while "ab" with no
            // match creates nothing.
            if((manifestationType == null && ManifestationTypeText.Length >= 3) || (manifestationType != null && ManifestationTypeText != manifestationType.Intitule))
            {
                BManifestationTypeToEdit bManifestationType = new BManifestationTypeToEdit()
                {
                    Intitule = ManifestationTypeText,
                    IsActive = true
                };
                ManifestationTypeSaveResponse saveResponse = await _serviceManager.ManifestationTypeSaveAsync(bManifestationType);
                if(saveResponse != null)
                {
                    if(saveResponse.HasErrors)
                    {
                        // On error the id stays unchanged, but the name set above remains on the
                        // item.
                        ErrorMessages.AddRange(saveResponse.Errors);
                        await ShowErrorsAsync("Enregistrement type de manifestation");
                        return;
                    }
                    else if(saveResponse.SavedItemId.HasValue)
                    {
                        // The item is linked to the new type and the list is reloaded so that the
                        // saved type appears in it.
                        ItemToEdit.ManifestationTypeId = saveResponse.SavedItemId;
                        await RefreshTypesManifestationAsync();
                    }
                }
            }
        }
    }

    private async Task RefreshRibsAsync()
    {
        RIBsSearchResponse searchResponse = await _serviceManager.RIBsSearchAsync(null, true);
        if(searchResponse != null && searchResponse.Items != null)
        {
            Ribs = new ObservableCollection<RIBToList>(searchResponse.Items);
        }
    }

    private void InitQuotationSpecificFiles()
    {
        // Without an id there is nothing to attach specific files to, so the view is dropped.
        QuotationSpecificFilesVM = ItemToEdit?.Id.HasValue == true ? new QuotationSpecificAppFilesViewModel(ItemToEdit.Id.Value, ItemToEdit.State) : null;
        QuotationSpecificFilesVM?.RefreshCommand?.Execute(null);
    }

    private async Task PrepareItemToEditForSaveAsync()
    {
        if(ItemToEdit != null)
        {
            // Must run before the save so that a newly created manifestation type id is sent with
            // the quotation.
            await TryCreateNewManifestationTypeAsync();

            ItemToEdit.QuotationSpecificAppFiles = new ObservableCollection<BQuotationSpecificAppFileToEdit>();

            ItemToEdit.QuotationSpecificAppFiles = new ObservableCollection<BQuotationSpecificAppFileToEdit>();
            if(QuotationSpecificFilesVM != null && QuotationSpecificFilesVM.Items != null)
            {
                #region specific inclus
                // Every specific file is copied, selected or not; its IsSelected, IsMerged and
                // extranet flags carry the user's choices.
                foreach(QuotationSpecificAppFileToList specificAppFile in QuotationSpecificFilesVM.Items)
                {
                    ItemToEdit.QuotationSpecificAppFiles.Add(new BQuotationSpecificAppFileToEdit()
                    {
                        Id = specificAppFile.Id,
                        IsSelected = specificAppFile.IsSelected,
                        IsMerged = specificAppFile.IsMerged,
                        IsAllowedInExtranet = specificAppFile.IsAllowedInExtranet
                    });
                }
                #endregion
            }

            // Element and general files share one list, each rebuilt from scratch so that entries
            // from an earlier save do not accumulate.
            ItemToEdit.QuotationAppFiles = new ObservableCollection<BQuotationAppFileToEdit>();
            #region semi-elements inclus
            if(QuotationElementAppFiles != null)
            {
                // Only selected element files are kept, e.g. three offered with one ticked yields
                // one entry.
                foreach(QuotationElementAppFileToList elementAppFile in QuotationElementAppFiles.Where(o=>o.IsSelected))
                {
                    ItemToEdit.QuotationAppFiles.Add(new BQuotationAppFileToEdit()
                    {
                        AppFileId = elementAppFile.Id,
                        IsMerged = elementAppFile.IsMerged
                    });
                }
            }
            #endregion
            #region general inclus
            if(QuotationGeneralAppFiles != null)
            {
                foreach(QuotationGeneralAppFileToList generalAppFile in QuotationGeneralAppFiles.Where(o=>o.IsSelected))
                {
                    ItemToEdit.QuotationAppFiles.Add(new BQuotationAppFileToEdit()
                    {
                        AppFileId = generalAppFile.Id,
                        IsMerged = generalAppFile.IsMerged
                    });
                }
            }
            #endregion
        }
    }
    protected override async Task<BaseSaveResponse> SaveCoreAsync()
    {
        // Without an item there is nothing to save and null is returned.
        if(ItemToEdit != null)
        {
            await PrepareItemToEditForSaveAsync();

            QuotationSaveResponse saveResponse = await _serviceManager.QuotationSaveAsync(ItemToEdit);
            if(saveResponse != null)
            {
                if(!saveResponse.HasErrors)
                {
                    // Other quotation views are asked to refresh only after a save without errors.
                    Messenger_SendMessage<RequestRefreshQuotations>(new RequestRefreshQuotations());
                }
                // The returned id is adopted even when errors were reported, as long as one is
                // present.
                if(saveResponse.SavedItemId.HasValue)
                {
                    ItemToEdit.Id = saveResponse.SavedItemId;
                    OpenForDuplicate = false;
                }
            }
            // The service response is returned unchanged, null included, for the base class to
            // handle.
            return saveResponse;
        }
        return null;
    }
    #endregion
}
