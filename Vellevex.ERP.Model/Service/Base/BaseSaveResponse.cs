/*
 * Save responses report the stored item's id with any errors, and EmptyBaseSaveResponse builds one
 * from an optional id, an error array or a single error.
 */
using System;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.Service.Base
{
	public abstract class BaseSaveResponse : BaseResponse
	{
		public Int32? SavedItemId { get; set; }
	}
	
	
	public class EmptyBaseSaveResponse : BaseSaveResponse
	{
		public EmptyBaseSaveResponse(int? savedItemId = null)
		{
			this.SavedItemId = savedItemId;
		}
		
		/// <summary>
		/// Errors are recorded under ErrorCode.Exception, and SavedItemId stays null.
		/// </summary>
		public EmptyBaseSaveResponse(String[] errors) : this()
		{
			this.AddErrors(ErrorCode.Exception, errors);
		}
		
		public EmptyBaseSaveResponse(String error) : this(new String[] { error })
		{
		}
	}

}
