/*
 * Collects the nomenclature ids and the article ids from the lines of the quotation being edited,
 * and asks the service manager for the app files linked to them in one search per kind. Both
 * lookups return null when there is no item, no lines or no ids, and also when the search result
 * or its items are null. Callers must therefore treat null as "no files" and not expect an empty
 * list.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Service.Document;
using Vellevex.ERP.Model.Tools;
using Vellevex.ERP.UI.Desktop.Shared.Extensions;
using Vellevex.ERP.UI.Desktop.Shared.Messages;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public partial class QuotationEditViewModel
    {
        /// <summary>
        /// Only lines with a nomenclature id take part. For example, lines with ids 5, null and 7
        /// lead to one search for [5, 7].
        /// </summary>
        private async Task<List<QuotationNomenclatureAppFileToList>?> GetNomenclaturesAppFilesAsync()
        {
            var apps = new List<QuotationNomenclatureAppFileToList>();
            if (this.ItemToEdit != null
                && this.ItemToEdit.QuotationLines != null)
            {
                // Duplicate ids are kept, so two lines on the same nomenclature send that id
                // twice.
                var nomenclatureIds = this.ItemToEdit.QuotationLines.Where(o => o.NomenclatureId.HasValue).Select(o =>
                {
                    if (!o.NomenclatureId.HasValue)
                    {
                        return 0;
                    }
                    return o.NomenclatureId.Value;
                }).ToArray();

                if (nomenclatureIds != null
                    && nomenclatureIds.Any())
                {
                    // All ids go to the service in a single call, not one call per line.
                    var searchResult = await this._serviceManager.QuotationNomenclatureAppFilesSearchAsync(nomenclatureIds);
                    return searchResult?.Items?.ToList();
                }
            }

            return null;
        }

        /// <summary>
        /// Follows the same flow as the nomenclature lookup, keyed by article id instead.
        /// </summary>
        private async Task<List<QuotationArticleAppFileToList>?> GetArticlesAppFilesAsync()
        {
            var apps = new List<QuotationArticleAppFileToList>();
            if (this.ItemToEdit != null
                && this.ItemToEdit.QuotationLines != null)
            {
                // Lines without an article id are dropped here, so the search only ever receives
                // ids that have a value.
                var articleIds = this.ItemToEdit.QuotationLines.Where(o => o.ArticleId.HasValue).Select(o =>
                {
                    if (!o.ArticleId.HasValue)
                    {
                        return -1;
                    }
                    return o.ArticleId.Value;
                }).ToArray();

                if (articleIds != null
                    && articleIds.Any())
                {
                    var searchResult = await this._serviceManager.QuotationArticleAppFilesSearchAsync(articleIds);
                    return searchResult?.Items?.ToList();
                }
            }

            return null;
        }
    }
}
