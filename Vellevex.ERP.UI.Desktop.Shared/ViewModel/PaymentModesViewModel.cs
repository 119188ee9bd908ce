/*
 * Lists payment modes through the shared list base, which obtains results from SearchCoreAsync
 * using the current text filter, active flag and pagination. Add and edit open
 * PaymentModeEditViewModel in its own window, passing the Id for edits. Deletion asks for
 * confirmation before calling the service. The sort choices offered are designation and short
 * name.
 */
using System.Windows.Media;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public class PaymentModesViewModel : ListViewModelBase<PaymentModeToList>
    {
        private bool _filterDisplayInactive;


        public override string ViewTitle => "Modes de paiement";


        public override Geometry ViewGeometry => FindGeometry("AccountCash");


        /// <summary>
        /// A new array is built on every read. Each entry pairs a property name with the French
        /// label shown to the user.
        /// </summary>
        public override IReadOnlyList<SortMemberValue>? SortMembers => new SortMemberValue[]
        {
            new SortMemberValue(nameof(PaymentModeToList.Designation), "Désignation"),
            new SortMemberValue(nameof(PaymentModeToList.ShortName), "Nom court"),
        };


        public bool FilterDisplayInactive
        {
            get => _filterDisplayInactive;
            set => SetProperty(ref _filterDisplayInactive, value);
        }


        public PaymentModesViewModel()
        {
        }


        protected override async Task AddAsync()
        {
            var editViewModel = new PaymentModeEditViewModel();
            await this.ShowAsWindowAsync<PaymentModeEditView>(editViewModel);
        }


        protected override async Task DeleteAsync(PaymentModeToList? obj)
        {
            // When the command has no parameter, the current selection is used instead.
            if (obj == null) obj = SelectedItem;
            // Items without an Id are skipped, because the delete call needs Id.Value.
            if (obj != null && obj.Id != null)
                await ConfirmDeletionAndActAsync($"le moyen de paiement \"{obj.Designation}\"", async () =>
                {
                    await _serviceManager.PaymentModeDeleteAsync(obj.Id.Value);
                });
        }

        protected override async Task EditAsync(PaymentModeToList? obj)
        {
            if (obj == null) obj = SelectedItem;
            if (obj != null)
            {
                var editViewModel = new PaymentModeEditViewModel(obj.Id);
                await this.ShowAsWindowAsync<PaymentModeEditView>(editViewModel);
            }
        }

        protected override async Task<object?> RefreshCoreAsync()
        {
            // Nothing is loaded here beyond the search results.
            return await Task.FromResult<object?>(null);
        }


        public override async Task<Model.Service.Base.BaseSearchResponse<PaymentModeToList>> SearchCoreAsync()
        {
            // The third argument is passed as null.
            return await _serviceManager.PaymentModesSearchAsync(Filter, FilterIsActive, null, GetPaginationRequest());
        }

        protected override void OnSelectionChanged()
        {
        }
    }
}
