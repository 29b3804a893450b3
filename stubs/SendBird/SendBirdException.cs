// Stands in for the SendBird chat SDK: the error handed to every callback.
using System;

namespace SendBird
{
    public class SendBirdException : Exception
    {
        public SendBirdException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
