/*
 * Paging and sorting settings passed to searches; sorting defaults to ASC, and both Empty and the
 * sort-column constructors ask for page 1 with Int32.MaxValue as the page size.
 */
using System;
using System.Collections.Generic;


namespace Vellevex.ERP.Model.Service.Base
{
	public class PaginationRequest
    {
        public Int32? PageNumber { get; set; }

        public Int32? PageSize { get; set; }

        public String SortColumn { get; set; }

        public String SortDirection { get; set; } = "ASC";


        public IEnumerable<string> BeginsWith { get; set; }
        
        public IEnumerable<Int32> SelectedIds { get; set; }
        
        /// <summary>
        /// Returns a new instance on each read, so a caller can change it without affecting other
        /// callers.
        /// </summary>
        public static PaginationRequest Empty => new()
        {
            PageNumber = 1,
            PageSize = Int32.MaxValue,
            BeginsWith = null,
            SelectedIds = null,
            SortColumn = null,
            SortDirection = "ASC"
        };
        public PaginationRequest()
        {
        }

        public PaginationRequest(String sortColumn) : this(sortColumn, false)
        {
        }

        /// <summary>
        /// For example, ("Name", true) gives SortColumn Name, SortDirection DESC and page 1, while
        /// false gives ASC; SelectedIds is not set here and stays null.
        /// </summary>
        public PaginationRequest(String sortColumn, Boolean isSortDescending)
        {
            PageNumber = 1;
            PageSize = Int32.MaxValue;
            BeginsWith = null;
            SortColumn = sortColumn;
            SortDirection = isSortDescending ? "DESC" : "ASC";
        }

    }
}
