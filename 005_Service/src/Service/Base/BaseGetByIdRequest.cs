using System;
using Fenvanex.Framework.Net.Core.Attributes;


namespace Vellevex.ERP.Model.Service.Base
{
	public class BaseGetByIdRequest
    {
        public Int32? Id { get; set; }
    }
}
