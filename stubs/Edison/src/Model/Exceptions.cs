// Stand-in for the exceptions of Edison's data library that the project catches.
using System;

namespace Edison.Model
{
    /// <summary>
    /// Edison cannot go on, e.g. a company without an active fiscal year.
    /// </summary>
    public class EdisonFatalException : Exception
    {
        public EdisonFatalException(string message) : base(message) { }
    }

    /// <summary>
    /// A record breaks one of Edison's rules and is not saved.
    /// </summary>
    public class EdisonModelValidationException : Exception
    {
        public EdisonModelValidationException(string message) : base(message) { }
    }

    /// <summary>
    /// A record may be saved, but the user should be told about it.
    /// </summary>
    public class EdisonModelValidationWarningException : Exception
    {
        public EdisonModelValidationWarningException(string message) : base(message) { }
    }

    /// <summary>
    /// A register file was held by someone else, so nothing was written.
    /// </summary>
    public class EdisonLockFailedException : Exception
    {
        public EdisonLockFailedException(string message) : base(message) { }
    }
}
