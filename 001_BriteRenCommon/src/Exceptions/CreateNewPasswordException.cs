/*
 * Separate HttpServiceException type for a failed new-password call; it only passes the message
 * and status code on.
 */
using System.Net;
using BriteRen.Common.Exceptions.Base;

namespace BriteRen.Common.Exceptions
{
    public class CreateNewPasswordException : HttpServiceException
    {
        public CreateNewPasswordException(string message, HttpStatusCode statusCode) : base(message, statusCode)
        {
        }
    }
}
