/*
 * Separate HttpServiceException type for failed authentication calls; it only hands the message
 * and status code to the base.
 */
using System.Net;
using BriteRen.Common.Exceptions.Base;

namespace BriteRen.Common.Exceptions
{
    public class AuthenticationException : HttpServiceException
    {
        public AuthenticationException(string message, HttpStatusCode statusCode) : base(message, statusCode)
        {
        }
    }
}
