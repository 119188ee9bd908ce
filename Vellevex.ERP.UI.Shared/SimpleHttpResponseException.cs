/*
 * Carries a failed reply's HTTP status code alongside its body text, which becomes the exception
 * message.
 */
using System;
using System.Net;

namespace Vellevex.ERP.UI.Shared
{
    public class SimpleHttpResponseException : Exception
    {
        public HttpStatusCode StatusCode { get; private set; }

        public SimpleHttpResponseException(HttpStatusCode statusCode, string content) : base(content)
        {
            StatusCode = statusCode;
        }
    }
}
