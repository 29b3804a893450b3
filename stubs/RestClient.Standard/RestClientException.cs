// Stand-in for RestClient.Standard's RestClientException.
using System;
using System.Net;

namespace RestClient.Standard
{
    public class RestClientException : Exception
    {
        public RestClientException(string message, HttpStatusCode httpStatusCode, Exception innerException)
            : base(message, innerException)
        {
            HttpStatusCode = httpStatusCode;
        }

        /// <summary>The response's status, or 0 when no response came (connection failure, timeout).</summary>
        public HttpStatusCode HttpStatusCode { get; }
    }
}
