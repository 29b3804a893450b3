/*
 * Exception type whose three constructors pass straight through to System.Exception without adding
 * any state.
 */
using System;

namespace BriteRen.Common.Exceptions
{
    public class DownloadServiceException : Exception
    {
        public DownloadServiceException() : base()
        {
        }

        public DownloadServiceException(string message) : base(message)
        {
        }

        /// <summary>
        /// Wraps a lower-level exception and keeps it as InnerException.
        /// </summary>
        public DownloadServiceException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
