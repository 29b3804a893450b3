using System;
using System.Net;

namespace BriteRen.Common.Exceptions.Base
{
    /// <summary>
    /// Base of the exceptions a service throws for a failed HTTP call; keeps the status code.
    /// </summary>
    public abstract class HttpServiceException : Exception
    {
        public HttpStatusCode StatusCode { get; }

        protected HttpServiceException(string message, HttpStatusCode statusCode) : base(message)
        {
            StatusCode = statusCode;
        }
    }
}
