/*
 * Separate HttpServiceException type for failed shoot calls; it only hands the message and status
 * code to the base.
 */
using System.Net;
using BriteRen.Common.Exceptions.Base;

namespace BriteRen.Common.Exceptions
{
    public class ShootServiceException : HttpServiceException
    {
        public ShootServiceException(string message, HttpStatusCode statusCode) : base(message, statusCode)
        {
        }
    }
}
