/*
 * Separate HttpServiceException type for a failed password reset call; it only hands the message
 * and status code on.
 */
using System.Net;
using BriteRen.Common.Exceptions.Base;

namespace BriteRen.Common.Exceptions
{
    public class ResetPasswordException : HttpServiceException
    {
        public ResetPasswordException(string message, HttpStatusCode statusCode) : base(message, statusCode)
        {
        }
    }
}
