/*
 * Request naming one item by an optional integer id.
 */
using System;


namespace Vellevex.ERP.Model.Service.Base
{
	public class BaseGetByIdRequest
    {
        public Int32? Id { get; set; }
    }
}
