/*
 * Separate HttpServiceException type for failed syndicate calls; it only hands the message and
 * status code to the base.
 */
using System.Net;
using BriteRen.Common.Exceptions.Base;

namespace BriteRen.Common.Exceptions
{
    public class SyndicateServiceException : HttpServiceException
    {
        public SyndicateServiceException(string message, HttpStatusCode statusCode) : base(message, statusCode)
        {
        }
    }
}
