/*
 * Separate HttpServiceException type for failed location calls; it only hands the message and
 * status code to the base.
 */
using System.Net;
using BriteRen.Common.Exceptions.Base;

namespace BriteRen.Common.Exceptions
{
    public class LocationServiceException : HttpServiceException
    {
        public LocationServiceException(string message, HttpStatusCode statusCode) : base(message, statusCode)
        {
        }
    }
}
