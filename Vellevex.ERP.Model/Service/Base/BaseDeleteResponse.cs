/*
 * Base for delete responses that records whether an item was removed or only deactivated,
 * alongside the error list inherited from BaseResponse.
 */
using System;
using Vellevex.ERP.Model.DTO;


namespace Vellevex.ERP.Model.Service.Base
{
	public abstract class BaseDeleteResponse : BaseResponse
    {
        public Boolean IsDeleted { get; set; }
        
        public Boolean IsDeactivated { get; set; }
        protected BaseDeleteResponse(DeleteAction deleteAction)
        {
            this.SetDeleteAction(deleteAction);
        }
        
        public void SetDeleteAction(DeleteAction deleteAction)
        {
            // A null DeleteAction sets both flags to false, and calling SetDeleteAction again
            // overwrites both flags.
            IsDeleted = deleteAction?.IsDeleted ?? false;
            IsDeactivated = deleteAction?.IsDeactivated ?? false;
        }
    }
}
