/*
 * Gives callers a distinct type to catch, while all behaviour comes from System.Exception.
 */
using System;

namespace BriteRen.Common.Exceptions
{
    public class LocalStorageServiceException : Exception
    {
        public LocalStorageServiceException() : base()
        {
        }

        public LocalStorageServiceException(string message) : base(message)
        {
        }

        /// <summary>
        /// Chains the causing exception so its details and stack trace stay reachable.
        /// </summary>
        public LocalStorageServiceException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
