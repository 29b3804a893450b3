/*
 * Defines a catchable exception type that adds nothing to System.Exception except its own type.
 */
using System;

namespace BriteRen.Common.Exceptions
{
    public class DataEncryptionServiceException : Exception
    {
        public DataEncryptionServiceException(): base()
        {
        }

        public DataEncryptionServiceException(string message) : base(message)
        {
        }

        /// <summary>
        /// Keeps the original failure as InnerException.
        /// </summary>
        public DataEncryptionServiceException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
