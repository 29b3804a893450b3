/*
 * Separate HttpServiceException type for failed guidelines calls; it only hands the message and
 * status code to the base.
 */
using System.Net;
using BriteRen.Common.Exceptions.Base;

namespace BriteRen.Common.Exceptions
{
    public class GuidelinesServiceException : HttpServiceException
    {
        public GuidelinesServiceException(string message, HttpStatusCode statusCode) : base(message, statusCode)
        {
        }
    }
}
