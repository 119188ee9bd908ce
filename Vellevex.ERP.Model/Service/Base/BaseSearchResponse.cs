/*
 * Search results carry the returned items, their count and an optional suggested page number;
 * SearchResponse is a concrete form built from a list or a sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace Vellevex.ERP.Model.Service.Base
{
	public abstract class BaseSearchResponse<T>
	{
		public IEnumerable<T> Items { get; set; }
		public Int32 TotalItemsCount { get; set; }

        public Int32? PageNumberSuggested { get; set; }
        
        protected BaseSearchResponse() { }
        
        protected BaseSearchResponse(IEnumerable<T> items)
        {
            Items = items;
            // The count is of the items passed in; Count() enumerates a lazy sequence here, and
            // null items give 0.
            TotalItemsCount = items?.Count() ?? 0;
            PageNumberSuggested = null;
        }
    }
    
    #region SearchResponse
    public class SearchResponse<T> : BaseSearchResponse<T>
    {
        public SearchResponse(IEnumerable<T> items) : base(items)
        {
        }
        
        public SearchResponse(List<T> items) : base(items)
        {
        }
    }
	#endregion
}
