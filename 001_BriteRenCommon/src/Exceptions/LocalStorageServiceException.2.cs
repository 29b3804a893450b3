using System;
namespace BriteRen.Common.Exceptions
{
    public class LocalStorageServiceException : Exception
    {
        /// <summary>
        /// Always wraps the underlying failure as innerException; there is no message-only
        /// constructor.
        /// </summary>
        public LocalStorageServiceException(string message, Exception innerException)
            : base(message, innerException) { }
    }
}
