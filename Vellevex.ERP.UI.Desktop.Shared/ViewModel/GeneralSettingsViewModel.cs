/*
 * Gathers the eight general-settings lists (payment modes, VAT rates, bank details, margin rates,
 * kilometer rates, article and customer categories, manifestation types) behind one settings
 * screen. Each child view model is created only when its property is first read, and the same
 * instance is then kept for bindings and refreshes alike. A refresh of this screen starts the
 * refresh command of every child at once and finishes only when all of them have finished.
 */
using System.Windows.Media;
using Vellevex.ERP.Model;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;

public class GeneralSettingsViewModel : ViewModelBase
{
    #region Member

    /// <summary>
    /// Backing fields for the lazily created children; each stays null until its property is first
    /// read.
    /// </summary>
    private PaymentModesViewModel? paymentModesVM;
    private VATRatesViewModel? vatRatesVM;
    private RIBsViewModel? ribsVM;
    private MarginRatesViewModel? marginRatesVM;
    private KilometerRatesViewModel? kilometerRatesVM;
    private ArticleCategoriesViewModel? articleCategoriesVM;
    private CustomerCategoriesViewModel? customerCategoriesVM;
    private ManifestationTypesViewModel? manifestationTypesVM;

    #endregion member

    #region Properties

    public override Geometry ViewGeometry => FindGeometry("DatabaseSettingsOutline");
    public override string ViewTitle => "Paramètres généraux de l'application";

    /// <summary>
    /// The first read creates the child and stores it, so every later read returns that same
    /// instance and the refresh below acts on what the view is bound to.
    /// </summary>
    public PaymentModesViewModel PaymentModesVM => paymentModesVM ?? (paymentModesVM = new());
    public VATRatesViewModel VATRatesVM => vatRatesVM ?? (vatRatesVM = new());
    public RIBsViewModel RIBsVM => ribsVM ?? (ribsVM = new());
    public MarginRatesViewModel MarginRatesVM => marginRatesVM ?? (marginRatesVM = new());
    public KilometerRatesViewModel KilometerRatesVM => kilometerRatesVM ?? (kilometerRatesVM = new());
    public ArticleCategoriesViewModel ArticleCategoriesVM => articleCategoriesVM ?? (articleCategoriesVM = new());
    public CustomerCategoriesViewModel CustomerCategoriesVM => customerCategoriesVM ?? (customerCategoriesVM = new());
    public ManifestationTypesViewModel ManifestationTypesVM => manifestationTypesVM ?? (manifestationTypesVM = new());

    #endregion Properties

    #region Constructor

    public GeneralSettingsViewModel() : base()
    {
    }
    #endregion Constructor

    #region Action method(s)

    protected override async Task<object?> RefreshCoreAsync()
    {
        // Reading the properties here creates any child not yet shown. All eight refreshes are
        // started before anything is awaited, so they run concurrently and their listed order
        // carries no meaning. If one of them fails, the await throws once every task has
        // completed.
        await Task.WhenAll(new List<Task> {
            PaymentModesVM.RefreshCommand.ExecuteAsync(null),
            VATRatesVM.RefreshCommand.ExecuteAsync(null),
            RIBsVM.RefreshCommand.ExecuteAsync(null),
            MarginRatesVM.RefreshCommand.ExecuteAsync(null),
            KilometerRatesVM.RefreshCommand.ExecuteAsync(null),
            CustomerCategoriesVM.RefreshCommand.ExecuteAsync(null),
            ArticleCategoriesVM.RefreshCommand.ExecuteAsync(null),
            ManifestationTypesVM.RefreshCommand.ExecuteAsync(null),
        });

        return Task.FromResult<object?>(null);
    }
    #endregion Action method(s)
}
