/*
 * List screen for movements. It filters by a date range and by the articles and kits ticked in two
 * checklists, and opens edit windows. Refresh loads both checklists, and ticking or changing any
 * entry calls OnFilterChanged. Loading runs a refresh and then subscribes to
 * RequestRefreshMovements, so a save in an edit window triggers a new search. AddAsync opens the
 * article form and AddKit the kit form, each with a fresh movement. EditAsync chooses the form by
 * whether the listed movement has kits and passes only its Id.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging.Messages;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Extensions;
using Vellevex.ERP.Model.Service.Article;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.Messages;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Transactions;
using Vellevex.ERP.UI.Shared.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public partial class MovementsViewModel : ListViewModelBase<MovementToList, MovementsViewModelFilters>
    {

        public override string ViewTitle => "Mouvements";
        public override Geometry ViewGeometry => ViewModelBase.FindGeometry("MoveResizeVariant");
        /// <summary>
        /// Date is the only sort option, keyed on MovementDate.
        /// </summary>
        public override IReadOnlyList<SortMemberValue> SortMembers => new SortMemberValue[] { new SortMemberValue(nameof(MovementToList.MovementDate), "Date") };

        /// <summary>
        /// Checklist of articles; the Ids of entries with IsSelected set limit the search.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<BArticleToSelect> articles;

        [ObservableProperty]
        private ObservableCollection<BKitToSelect> kits;

        // Ajout des propriétés de date
        public DateTime? Filter_DateStart
        {
            // The date filters are stored in BaseFiltersModel; unlike the checklists, these
            // setters raise PropertyChanged but do not call OnFilterChanged themselves.
            get => BaseFiltersModel.Filter_DateStart;
            set
            {
                BaseFiltersModel.Filter_DateStart = value;
                OnPropertyChanged(nameof(Filter_DateStart));
            }
        }

        public DateTime? Filter_DateEnd
        {
            get => BaseFiltersModel.Filter_DateEnd;
            set
            {
                BaseFiltersModel.Filter_DateEnd = value;
                OnPropertyChanged(nameof(Filter_DateEnd));
            }
        }

        protected override async Task OnLoadedAsync()
        {
            // The first refresh completes before registration, so a refresh message cannot start a
            // search before the checklists exist.
            await RefreshCommand.ExecuteAsync(null);
            Messenger_RegisterMessages<RequestRefreshMovements>(this.ReceiveAndRefresh);
        }

        /// <summary>
        /// The message value is not read; only a recipient that is a MovementsViewModel runs its
        /// SearchCommand.
        /// </summary>
        public void ReceiveAndRefresh(object recipient, ValueChangedMessage<short> message)
        {
            if (recipient != null)
            {
                MovementsViewModel movementsViewModel = recipient as MovementsViewModel;
                if (movementsViewModel != null)
                {
                    movementsViewModel.SearchCommand.Execute(null);
                }
            }
        }

        protected override async Task AddAsync()
        {
            // Empty list, so a new movement starts dated now with no articles and an empty,
            // non-null kit collection.
            List<BMovementArticleToEdit> movementToEdits = new List<BMovementArticleToEdit>();
            MovementEditViewModel viewModel = new MovementEditViewModel
            {
                ItemToEdit = new BMovementToEdit
                {
                    MovementDate = DateTime.Now,
                    MovementsArticles = new ObservableCollection<BMovementArticleToEdit>(movementToEdits),
                    MovementsKits = new ObservableCollection<BMovementKitToEdit>()
                }
            };
            await this.ShowAsWindowAsync<MovementEditView>(viewModel, null, null);
        }

        [RelayCommand]
        protected async Task AddKit()
        {
            // Same starting shape as AddAsync but opens the kit form; the kit collection is
            // already non-null, so SelectKit never needs to create it.
            List<BMovementArticleToEdit> movementToEdits = new List<BMovementArticleToEdit>();
            MovementKitEditViewModel viewModel = new MovementKitEditViewModel
            {
                ItemToEdit = new BMovementToEdit
                {
                    MovementDate = DateTime.Now,
                    MovementsArticles = new ObservableCollection<BMovementArticleToEdit>(movementToEdits),
                    MovementsKits = new ObservableCollection<BMovementKitToEdit>()
                }
            };
            await this.ShowAsWindowAsync<MovementKitEditView>(viewModel, null, null);
        }

        protected override async Task DeleteAsync(MovementToList obj)
        {
            // A null argument falls back to the current selection.
            obj = obj ?? this.SelectedItem;
            if (obj != null)
            {
                // A movement without a date is not deleted, since the confirmation text shows that
                // date.
                if (obj.MovementDate != null)
                {
                    await ConfirmDeletionAndActAsync("le mouvement du " + obj.MovementDate.Value.ToShortDateString(), () => this._serviceManager.MovementDeleteAsync(obj.Id));
                }
            }
        }

        protected override async Task EditAsync(MovementToList obj)
        {
            obj ??= SelectedItem;
            if (obj != null)
            {
                // The presence of kits decides the form: for example, a listed movement with two
                // kits opens the kit editor, and null or empty kits opens the article editor.
                if (obj.MovementKits != null && obj.MovementKits.Any())
                {

                    // Only the Id is set; the form's refresh fetches the rest from the server.
                    MovementKitEditViewModel viewModel = new MovementKitEditViewModel
                    {
                        ItemToEdit = new BMovementToEdit
                        {
                            Id = obj.Id,
                        }
                    };
                    await this.ShowAsWindowAsync<MovementKitEditView>(viewModel, null, null);
                }
                else
                {
                    MovementEditViewModel viewModel = new MovementEditViewModel
                    {
                        ItemToEdit = new BMovementToEdit
                        {
                            Id = obj.Id,
                        }
                    };
                    await this.ShowAsWindowAsync<MovementEditView>(viewModel, null, null);
                }
            }
        }

        protected override async Task<object> RefreshCoreAsync()
        {
            await RefreshArticlesAsync();
            await RefreshKitAsync();
            // Always returns null; the list rows come from SearchCoreAsync, not from this refresh.
            return await Task.FromResult<object>(null);
        }

        public override async Task<BaseSearchResponse<MovementToList>> SearchCoreAsync()
        {
            // If Articles is null the filter is null, while a loaded list with nothing ticked
            // gives an empty array, so the service receives two distinct cases.
            int[]? articleIds = this.Articles?.Where(o => o.IsSelected)?.Select(o => o.Id)?.ToArray();
            int[]? kitIds = this.Kits?.Where(o => o.IsSelected)?.Select(o => o.Id)?.ToArray();
            return await _serviceManager.MovementSearchAsync(
                this.Filter_DateStart,
                this.Filter_DateEnd,
                articleIds,
                kitIds,
                GetPaginationRequest()
            );
        }

        /// <summary>
        /// Selection changes need no extra work here.
        /// </summary>
        protected override void OnSelectionChanged()
        {

        }
        private async Task RefreshArticlesAsync()
        {
            // Articles are ordered by FullName through the pagination request sent to the service.
            ArticleSearchResponse? res = await _serviceManager.ArticleSearchAsync(null, true, null, null, null, null, false,
                             new PaginationRequest() { SortColumn = nameof(ArticleSearchToList.FullName) });
            if (res != null && res.Items != null)
            {
                this.Articles = new ObservableCollection<BArticleToSelect>(res.Items.Select(o => new BArticleToSelect(o)));
            }
            else
            {
                this.Articles = new ObservableCollection<BArticleToSelect>();
            }
            // Removing the handler before adding it ensures no item ever has it attached twice.
            this.Articles.ForEach(c =>
            {
                c.PropertyChanged -= Article_PropertyChanged;
                c.PropertyChanged += Article_PropertyChanged;
            });

        }

        /// <summary>
        /// Any property change on an article, not just ticking it, re-applies the filter.
        /// </summary>
        private void Article_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            OnFilterChanged();
        }


        private async Task RefreshKitAsync()
        {
            // Kits come unsorted with an empty pagination request and are ordered by
            // NameWithDesignation on the client.
            KitSearchResponse? res = await _serviceManager.KitSearchAsync(null, true, null, null, false, null, null, PaginationRequest.Empty);
            if (res != null && res.Items != null)
            {
                this.Kits = new ObservableCollection<BKitToSelect>(res.Items.Select(o => new BKitToSelect(o)).OrderBy(o => o.NameWithDesignation));
            }
            else
            {
                this.Kits = new ObservableCollection<BKitToSelect>();
            }
            this.Kits.ForEach(c =>
            {
                // Same detach-then-attach pattern as the articles, so each kit carries a single
                // handler.
                c.PropertyChanged -= Kit_PropertyChanged;
                c.PropertyChanged += Kit_PropertyChanged;
            });
        }

        /// <summary>
        /// Any property change on a kit re-applies the filter, mirroring the article checklist.
        /// </summary>
        private void Kit_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            OnFilterChanged();
        }
    }
}
