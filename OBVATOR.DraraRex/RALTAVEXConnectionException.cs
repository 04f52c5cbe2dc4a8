/*
 * Application exception that carries only a message, named for RALTAVEX connection failures.
 */
using System;

namespace OBVATOR.DraraRex
{
    public class RALTAVEXConnectionException : ApplicationException 
    {
        public RALTAVEXConnectionException(string message)
            : base(message)
        {
        }
    }
}
