/*
 * Backs a customer picker dialog. It loads customer categories as checkable filters and searches
 * customers page by page by text, active state and checked categories. It keeps the first picked
 * row as Result. On load the categories are refreshed before the first search. Each refresh
 * rebuilds the category list, which drops any earlier checks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.UI.Shared.Model;
using Vellevex.ERP.UI.Desktop.Shared.View;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.Model.Extensions;
using Vellevex.ERP.Model.Service.Article;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public partial class CustomerSelectViewModel : ListSelectDialogViewModelBase<CustomerToList>
    {
        #region Filtres Customer

        [ObservableProperty]
        private bool? filterIsActive;

        [ObservableProperty]
        private ObservableCollection<BCustomerCategoryToSelect> categories;

        #endregion

        #region Propriétés

        public override IReadOnlyList<SortMemberValue> SortMembers => [
            new SortMemberValue("Name", "Nom du client")
        ];

        #endregion

        #region Méthodes

        /// <summary>
        /// A null Categories sends null for the category ids, and a list with nothing checked sends
        /// an empty array. The third argument is always null here.
        /// </summary>
        public override async Task<BaseSearchResponse<CustomerToList>> SearchCoreAsync() =>
            await _serviceManager.CustomerSearchAsync(
                Filter,
                FilterIsActive,
                null,
                Categories?.Where(o => o.IsSelected)?.Select(o => o.Id)?.ToArray(),
                GetPaginationRequest());

        /// <summary>
        /// Lors du premier chargement
        /// </summary>
        /// <returns></returns>
        protected override async Task OnLoadedAsync()
        {
            // Categories are loaded before the first search, so the category argument of
            // SearchCoreAsync reflects the freshly built list.
            await RefreshCommand.ExecuteAsync(null);
            await SearchCommand.ExecuteAsync(null);
        }

        #endregion

        #region Commandes

        [RelayCommand]
        private async Task OpenDialogAsync()
        {
            CustomerSelectView dialog = new()
            {
                DataContext = this
            };
            object? result = await ShowAsDialogAsync(this, dialog);
            if (result != null)
            {
                // The dialog yields a list of rows and only the first one is kept. An empty list,
                // or a first item of another type, leaves Result unchanged.
                if (result is List<object> selection && selection.FirstOrDefault() is CustomerToList customer)
                {
                    Result = customer;
                }
            }
        }

        protected override async Task<object?> RefreshCoreAsync()
        {
            //reset filtre
            await RefreshCustomerCategoriesAsync();
            return await Task.FromResult<object>(null);
        }

        private async Task RefreshCustomerCategoriesAsync()
        {
            // A null response or null Items gives an empty collection rather than null, so the
            // ForEach below always has a list.
            CustomerCategoriesSearchResponse response = await _serviceManager.CustomerCategoriesSearchAsync(null, true);
            if (response != null && response.Items != null)
                Categories = new ObservableCollection<BCustomerCategoryToSelect>(response.Items.Select(o => new BCustomerCategoryToSelect(o)));
            else
                Categories = new ObservableCollection<BCustomerCategoryToSelect>();

            //set event
            Categories.ForEach(c =>
            {
                // Removing the handler before adding it keeps at most one subscription per item.
                c.PropertyChanged -= CustomerCategory_PropertyChanged;
                c.PropertyChanged += CustomerCategory_PropertyChanged;
            });
        }
        private void CustomerCategory_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on a category triggers the filter change, not only its checked
            // state.
            OnFilterChanged();
        }
        #endregion
    }
}
