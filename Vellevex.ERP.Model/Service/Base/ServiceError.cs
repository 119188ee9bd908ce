/*
 * Pairs an error code with a message, and ToString formats them as the code's description, a dash,
 * then the message.
 */
using System;
using Vellevex.ERP.Model.Enum;
using static Vellevex.ERP.Model.Enum.Enums;


namespace Vellevex.ERP.Model.Service.Base
{
    public class ServiceError
    {
        public ErrorCode ErrorCode { get; set; }
        
        /// <summary>
        /// The parameterless constructor leaves this empty; the two-argument constructor stores the
        /// message as given, null included.
        /// </summary>
        public String Message { get; set; } = String.Empty;
        public ServiceError()
        {
        }

        public ServiceError(ErrorCode errorCode, string message)
        {
            ErrorCode = errorCode;
            Message = message;
        }
        public override string ToString() => $"{ErrorCode.GetDescription()} - {Message}";
    }
}
