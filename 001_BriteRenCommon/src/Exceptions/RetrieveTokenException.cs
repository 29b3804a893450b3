/*
 * Separate HttpServiceException type for a failed token retrieval call; it only hands the message
 * and status code on.
 */
using System.Net;
using BriteRen.Common.Exceptions.Base;

namespace BriteRen.Common.Exceptions
{
    public class RetrieveTokenException : HttpServiceException
    {
        public RetrieveTokenException(string message, HttpStatusCode statusCode) : base(message, statusCode)
        {
        }
    }
}
