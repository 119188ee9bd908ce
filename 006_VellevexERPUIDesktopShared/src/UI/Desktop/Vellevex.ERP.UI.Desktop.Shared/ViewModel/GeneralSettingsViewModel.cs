using System.Windows.Media;
using Vellevex.ERP.Model;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;

public class GeneralSettingsViewModel : ViewModelBase
{
    #region Member

    private PaymentModesViewModel? paymentModesVM;
    private VATRatesViewModel? vatRatesVM;
    private RIBsViewModel? ribsVM;
    private MarginRatesViewModel? marginRatesVM;
    private KilometerRatesViewModel? kilometerRatesVM;
#if ARTICLE_SCREENS // PENDING: comes into the build with the article screens (issue 9)
    private ArticleCategoriesViewModel? articleCategoriesVM;
#endif
#if CUSTOMER_SCREENS // PENDING: comes into the build with the customer screens (issue 8)
    private CustomerCategoriesViewModel? customerCategoriesVM;
#endif
#if ARTICLE_SCREENS // PENDING: comes into the build with the article screens (issue 9)
    private ManifestationTypesViewModel? manifestationTypesVM;
#endif

    #endregion member

    #region Properties

    public override Geometry ViewGeometry => FindGeometry("DatabaseSettingsOutline");
    public override string ViewTitle => "Paramètres généraux de l'application";

    public PaymentModesViewModel PaymentModesVM => paymentModesVM ?? (paymentModesVM = new());
    public VATRatesViewModel VATRatesVM => vatRatesVM ?? (vatRatesVM = new());
    public RIBsViewModel RIBsVM => ribsVM ?? (ribsVM = new());
    public MarginRatesViewModel MarginRatesVM => marginRatesVM ?? (marginRatesVM = new());
    public KilometerRatesViewModel KilometerRatesVM => kilometerRatesVM ?? (kilometerRatesVM = new());
#if ARTICLE_SCREENS // PENDING: comes into the build with the article screens (issue 9)
    public ArticleCategoriesViewModel ArticleCategoriesVM => articleCategoriesVM ?? (articleCategoriesVM = new());
#endif
#if CUSTOMER_SCREENS // PENDING: comes into the build with the customer screens (issue 8)
    public CustomerCategoriesViewModel CustomerCategoriesVM => customerCategoriesVM ?? (customerCategoriesVM = new());
#endif
#if ARTICLE_SCREENS // PENDING: comes into the build with the article screens (issue 9)
    public ManifestationTypesViewModel ManifestationTypesVM => manifestationTypesVM ?? (manifestationTypesVM = new());
#endif

    #endregion Properties

    #region Constructor

    public GeneralSettingsViewModel() : base()
    {
    }
    #endregion Constructor

    #region Action method(s)

    protected override async Task<object?> RefreshCoreAsync()
    {
        await Task.WhenAll(new List<Task> {
            PaymentModesVM.RefreshCommand.ExecuteAsync(null),
            VATRatesVM.RefreshCommand.ExecuteAsync(null),
            RIBsVM.RefreshCommand.ExecuteAsync(null),
            MarginRatesVM.RefreshCommand.ExecuteAsync(null),
            KilometerRatesVM.RefreshCommand.ExecuteAsync(null),
#if CUSTOMER_SCREENS // PENDING: comes into the build with the customer screens (issue 8)
            CustomerCategoriesVM.RefreshCommand.ExecuteAsync(null),
#endif
#if ARTICLE_SCREENS // PENDING: comes into the build with the article screens (issue 9)
            ArticleCategoriesVM.RefreshCommand.ExecuteAsync(null),
            ManifestationTypesVM.RefreshCommand.ExecuteAsync(null),
#endif
        });

        return Task.FromResult<object?>(null);
    }
    #endregion Action method(s)
}
