/*
 * Stock movement row that builds comma-joined summaries and newline-joined tooltips from its
 * article and kit lines. Both kinds of list use the same 100-character limit for summaries. A null
 * list yields null and an empty list yields an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO
{
    public class MovementToList : ObjectWithId
    {
        /// <summary>
        /// The summary cap shared by the article and kit summaries.
        /// </summary>
        private int maxSummaryLength = 100;

        public MovementType? MovementType { get; set; }
        public string MovementTypeDescription => MovementType?.GetDescription();
        public DateTime? MovementDate { get; set; }
        public string Comment { get; set; }

        public List<MovementArticleToList> MovementArticles { get; set; }
        public string MovementArticlesSummary
        {
            get
            {
                if (MovementArticles != null)
                {
                    string summary = string.Join(", ", MovementArticles.Select(o => o.SummaryDisplay));
                    // The text is cut at exactly 100 characters with no marker, so the last item
                    // may be cut off partway.
                    if (summary.Length > this.maxSummaryLength)
                        summary = summary.Substring(0, this.maxSummaryLength);
                    return summary;
                }
                return null;
            }
        }

        public string MovementArticlesToolTip
        {
            get
            {
                if (MovementArticles != null)
                {
                    // The tooltip is not cut, so it shows every line that the shortened summary
                    // may hide.
                    return string.Join(Environment.NewLine, MovementArticles.Select(o => o.SummaryDisplay));
                }
                return null;
            }
        }

        public List<MovementKitToList> MovementKits { get; set; }
        public string MovementKitsSummary
        {
            get
            {
                if (MovementKits != null)
                {
                    string summary = string.Join(", ", MovementKits.Select(o => o.SummaryDisplay));
                    if (summary.Length > this.maxSummaryLength)
                        summary = summary.Substring(0, this.maxSummaryLength);
                    return summary;
                }
                return null;
            }
        }

        public string MovementKitsToolTip
        {
            get
            {
                if (MovementKits != null)
                {
                    return string.Join(Environment.NewLine, MovementKits.Select(o => o.SummaryDisplay));
                }
                return null;
            }
        }

    }

}
