/*
 * Lists the three invoice dunning levels, each wrapped in its own edit view model so it can be
 * edited in place. A refresh loads the stored dunning settings and rebuilds the list with levels
 * 1, 2 and 3 in that order. It uses the stored entry for a level when one exists and a default
 * entry otherwise.
 */
using System.Windows.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public partial class InvoiceDunningSettingsViewModel : ViewModelBase
    {
        #region Members
        /// <summary>
        /// The toolkit generates the observable Items property from this field.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<InvoiceDunningSettingEditViewModel> items;
        #endregion members

        #region Properties
        public override string ViewTitle => "Définition des niveaux de relance";
        public override Geometry? ViewGeometry => FindGeometry("Send");
        #endregion Properties

        public InvoiceDunningSettingsViewModel() : base()
        {
            Items = new ObservableCollection<InvoiceDunningSettingEditViewModel>();
        }

        #region Action method(s)
        protected override async Task<object?> RefreshCoreAsync()
        {
            var dunningSettings = await _serviceManager.InvoiceDunningSettingsSearchAsync();
            // When the search returns null, the current items are kept rather than cleared.
            if (dunningSettings is not null)
            {
                // crée une liste des 3 niveaux de relance à partir de la base sinon on initialise des valeurs
                Items.Clear();
                for (int level = 1; level <= 3; level++)
                {
                    // The first stored entry with this level wins, and stored levels above 3 are
                    // ignored. For example, if only levels 1 and 3 are stored, level 2 gets a new
                    // entry without an Id, titled "Relance de niveau 2", with a 10-day delay.
                    var settings = dunningSettings?.FirstOrDefault(o => o.DunningLevel == level) ?? new BInvoiceDunningSettingsToEdit { Title = $"Relance de niveau {level}", DunningLevel = level, DelayInDays = 10 };
                    var settingsVM = new InvoiceDunningSettingEditViewModel { ItemToEdit = settings };
                    Items.Add(settingsVM);
                }
            }
            // Returns the raw search result, which is null when nothing was loaded.
            return dunningSettings;
        }
        #endregion Action method(s)
    }
}
