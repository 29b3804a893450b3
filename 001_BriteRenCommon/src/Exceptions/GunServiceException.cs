/*
 * Separate HttpServiceException type for failed gun calls; it only hands the message and status
 * code on.
 */
using System.Net;
using BriteRen.Common.Exceptions.Base;

namespace BriteRen.Common.Exceptions
{
    public class GunServiceException : HttpServiceException
    {
        public GunServiceException(string message, HttpStatusCode statusCode) : base(message, statusCode)
        {
        }
    }
}
