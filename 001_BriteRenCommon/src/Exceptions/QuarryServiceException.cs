/*
 * Separate HttpServiceException type for failed quarry calls; it only hands the message and status
 * code to the base.
 */
using System.Net;
using BriteRen.Common.Exceptions.Base;

namespace BriteRen.Common.Exceptions
{
    public class QuarryServiceException : HttpServiceException
    {
        public QuarryServiceException(string message, HttpStatusCode statusCode) : base(message, statusCode)
        {
        }
    }
}
