/*
 * Holds paged items with an optional total count and suggested page number.
 */
using System;
using System.Collections.Generic;


namespace Vellevex.ERP.Model.Service.Base
{
	public class PaginationResult<T>
	{
		public IEnumerable<T> Items { get; set; }
		public Int32? TotalItemsCount { get; set; }

        public Int32? PageNumberSuggested { get; set; }

    }
}
