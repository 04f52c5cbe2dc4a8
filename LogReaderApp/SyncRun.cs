using System;
using System.Linq;
using System.Windows.Media;

namespace LogReader
{
    /// <summary>
    /// Innehåller information om en SyncRun.
    /// </summary>
    internal class SyncRun
    {
        /// <summary>
        /// När SyncRunnen startade.
        /// </summary>
        public DateTime? StartTime { get; private set; }

        /// <summary>
        /// Textformatering av StartTime.
        /// </summary>
        public string StartTimeStr => StartTime?.ToString("yyyy-MM-dd HH:mm:ss");

        /// <summary>
        /// När SyncRunnen avslutades.
        /// </summary>
        public DateTime? EndTime { get; private set; }

        /// <summary>
        /// Textformatering av EndTime.
        /// </summary>
        public string EndTimeStr => EndTime?.ToString("yyyy-MM-dd HH:mm:ss");

        /// <summary>
        /// Loggningsmeddelanden i SyncRunnen.
        /// </summary>
        public LogPosts Posts { get; private set; }

        /// <summary>
        /// Antal felmeddelanden i SyncRunnen.
        /// </summary>
        public int NumErrors => Posts.Where(p => p.PostType == LogPost.Type.Error).Count();

        /// <summary>
        /// Antal Varningsmeddelanden i SyncRunnen.
        /// </summary>
        public int NumWarnings => Posts.Where(p => p.PostType == LogPost.Type.Warning).Count();

        /// <summary>
        /// Objektets bakgrundsfärg i listvisningen.
        /// </summary>
        public SolidColorBrush Color
        {
            // Background for the run list: black for a run without an end, else red for errors,
            // yellow for warnings, green otherwise.
            get
            {
                // A missing end comes first, because the parser adds a flagged error to such runs
                // and it would otherwise turn the row red.
                if (!EndTime.HasValue)
                {
                    return Brushes.Black;
                }
                if (NumErrors != 0)
                {
                    // A new brush is made on every get; the grid reads this once per row binding.
                    return (SolidColorBrush)new BrushConverter().ConvertFrom("#ff4539");
                }
                if (NumWarnings != 0)
                {
                    return (SolidColorBrush)new BrushConverter().ConvertFrom("#ffff85");
                }
                return (SolidColorBrush)new BrushConverter().ConvertFrom("#c2ff73");
            }
        }

        /// <summary>
        /// White text only on the black rows of runs without an end, so they stay readable.
        /// </summary>
        public SolidColorBrush ForegroundColor
        {
            get
            {
                if (!EndTime.HasValue)
                {
                    return Brushes.White;
                }
                return Brushes.Black;
            }
        }

        /// <summary>
        /// Posts must not be null; the error and warning counts and the colour enumerate it.
        /// </summary>
        public SyncRun(DateTime? startTime, DateTime? endTime, LogPosts posts)
        {
            StartTime = startTime;
            EndTime = endTime;
            Posts = posts;
        }
    }
}
