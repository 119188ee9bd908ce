/*
 * Base request carrying the integer id of the item a delete targets.
 */
using System;


namespace Vellevex.ERP.Model.Service.Base
{
	public abstract class BaseDeleteRequest
    {
        public Int32 ItemIdToDelete { get; set; }
    }
}
