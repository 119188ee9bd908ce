/*
 * Base search request holding a text filter, paging, sorting and initial-letter filters;
 * GetPaginationInfo copies the paging and sorting fields into a new PaginationRequest.
 */
using System;
using System.Collections.Generic;


namespace Vellevex.ERP.Model.Service.Base
{
	public abstract class BaseSearchRequest
    {
        public String TextFilter { get; set; }
        
        public Int32? PageNumber { get; set; }
        
        public Int32? PageSize { get; set; }
        
        public String SortColumn { get; set; }

        public String SortDirection { get; set; }
        
        public IEnumerable<string> BeginsWith { get; set; }
        
        public PaginationRequest GetPaginationInfo()
        {
            // SortDirection falls back to ASC when unset; PageNumber and PageSize pass through
            // even when null, the BeginsWith sequence is shared rather than copied, and
            // SelectedIds stays null.
            return new PaginationRequest()
            {
                BeginsWith = this.BeginsWith,
                PageNumber = this.PageNumber,
                PageSize = this.PageSize,
                SortColumn = this.SortColumn,
                SortDirection = this.SortDirection ?? "ASC"
            };
        }
    }
}
