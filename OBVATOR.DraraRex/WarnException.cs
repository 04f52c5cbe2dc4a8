/*
 * Exception that DifferenceWriterBase catches and records as a job warning rather than an error.
 */
using System;

namespace OBVATOR.DraraRex
{
    public class WarnException : Exception
    {
        public WarnException(string message)
            : base(message)
        {
        }
    }
}
