/*
 * Feeds a contact picker dialog from email contacts handed in at construction, and filters them in
 * memory instead of calling a service. Each contact is wrapped once. Every search rebuilds the
 * visible list from that fixed set, so an empty filter shows all contacts again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using HandyControl.Tools.Extension;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.Model.Service.Base;
using static Vellevex.ERP.UI.Shared.Extensions.MailHelper;
using Vellevex.ERP.Model.Extensions;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    internal class EmailSelectViewModel : ListSelectDialogViewModelBase<EmailInfoToSelect>, IDialogResultable<object>
    {

        public override IReadOnlyList<SortMemberValue> SortMembers => [
            new SortMemberValue("DisplayName", "Nom" ),
            new SortMemberValue("Email", "Email" ),
            ];

        public override string ViewTitle => "Sélection des contacts destinataires (email)";

        public override string ViewSubtitle => "Sélectionnez les contacts destinataires parmi la liste ci-après";
        private List<EmailInfoToSelect> allItems;
        public EmailSelectViewModel(List<EmailInfo> emailInfos) : base()
        {
            // Wrapping happens once, so every search returns the same wrapper objects.
            allItems = emailInfos.Select(o => new EmailInfoToSelect(o)).ToList();
        }
        protected override async Task OnLoadedAsync()
        {
            // Only a search is needed on load, since the contacts never come from a service and
            // RefreshCoreAsync does nothing.
            await SearchCommand.ExecuteAsync(null);
        }

        protected override Task<object?> RefreshCoreAsync()
        {
            return Task.FromResult<object?>(null);
        }

        public async override Task<BaseSearchResponse<EmailInfoToSelect>> SearchCoreAsync()
        {
            EmailSearchResponse response = new();
            if (allItems != null)
            {
                List<EmailInfoToSelect> filteredItems = [];
                if (!string.IsNullOrEmpty(Filter))
                    filteredItems.AddRange(allItems.FilterWithText(o => string.Join(' ', o.EmailInfo.DisplayName, o.EmailInfo.Email), Filter));
                else
                    filteredItems.AddRange(allItems);
                response.Items = filteredItems;
                // The total is the filtered count and no paging is applied, so all matches come
                // back in one response.
                response.TotalItemsCount = filteredItems.Count;
            }
            return await Task.FromResult<BaseSearchResponse<EmailInfoToSelect>>(response);
        }
    }
    /// <summary>
    /// Concrete response type that SearchCoreAsync instantiates to return its filtered contacts.
    /// </summary>
    public class EmailSearchResponse : BaseSearchResponse<EmailInfoToSelect> { }
}
