/*
 * Base for service responses that gathers errors: AddErrors wraps each message in a ServiceError
 * under one shared code and appends it, and HasErrors is true once any entry exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenvanex.Framework.Net.Tools;
using Vellevex.ERP.Model.Enum;


namespace Vellevex.ERP.Model.Service.Base
{
	public abstract class BaseResponse
    {
        public List<ServiceError> Errors { get; } = new List<ServiceError>();
        
        /// <summary>
        /// Returns the number of messages passed, so a null or empty array adds nothing and returns
        /// 0, while two messages add two errors and return 2.
        /// </summary>
        public virtual Int32 AddErrors(ErrorCode errorCode, string[] messages)
        {
            var c = 0;
            
            if(messages!=null)
            {
                c = messages.Length;
                
                if(c>0)
                {
                    Errors.AddRange(messages.Select(s=>new ServiceError(errorCode, s)));
                }
            }
            
            return c;
        }
        
        public Boolean HasErrors => (Errors?.Count ?? 0) > 0;
    }
}
