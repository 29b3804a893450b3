/*
 * Distinct exception type whose message and inner-exception constructors are forwarded unchanged
 * to System.Exception.
 */
using System;

namespace BriteRen.Common.Exceptions
{
    public class SecureStorageServiceException : Exception
    {
        /// <summary>
        /// The parameterless form leaves System.Exception's default message in place.
        /// </summary>
        public SecureStorageServiceException() : base()
        {
        }

        public SecureStorageServiceException(string message) : base(message)
        {
        }

        public SecureStorageServiceException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
