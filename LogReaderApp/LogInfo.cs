using System.Collections.Generic;

namespace LogReader
{
    /// <summary>
    /// Innehåller information om en hel logg.
    /// </summary>
    /// <remarks>
    /// "Listan" är lista med SyncRuns.
    /// </remarks>
    internal class LogInfo : List<SyncRun>
    {
        /// <summary>
        /// Bolaget som loggen gäller.
        /// </summary>
        public string Company { get; set; }
    }
}
