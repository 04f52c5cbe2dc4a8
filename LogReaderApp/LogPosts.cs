using System.Collections.Generic;

namespace LogReader
{
    /// <summary>
    /// Lista med LogPosts.
    /// </summary>
    internal class LogPosts : List<LogPost>
    {
    }
}
