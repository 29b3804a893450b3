/*
 * Separate HttpServiceException type for a failed registration call; it only hands the message and
 * status code to the base.
 */
using System.Net;
using BriteRen.Common.Exceptions.Base;

namespace BriteRen.Common.Exceptions
{
    public class RegisterUserException : HttpServiceException
    {
        public RegisterUserException(string message, HttpStatusCode statusCode) : base(message, statusCode)
        {
        }
    }
}
