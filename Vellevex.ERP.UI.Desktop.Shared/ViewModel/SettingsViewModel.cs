/*
 * Backs the settings view without state of its own: it passes null to its base, and refreshing
 * loads nothing.
 */
using System;
using System.Threading.Tasks;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    class SettingsViewModel : ViewModelBase
    {
        // Constructor.
        public SettingsViewModel() : base(null)
        {
        }



        protected override async Task<Object> RefreshCoreAsync()
            => await Task.FromResult<Object>(null);
    }
}
