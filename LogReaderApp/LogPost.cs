/*
 * Holds one log message: its type, an optional time, the text, and the values the list view shows
 * for it. These are a Swedish type label, a formatted time, and background and foreground brushes.
 * A post flagged as the missing-SyncEnd error is drawn white on black, whatever its type.
 */
using System;
using System.Windows.Media;

namespace LogReader
{
    /// <summary>
    /// Representerar ett enskilt meddelande i en loggning.
    /// </summary>
    internal class LogPost
    {
        private readonly bool _isNoSyncEndError;
        public Type PostType { get; private set; }

        /// <summary>
        /// Textformatering av PostType.
        /// </summary>
        public string PostTypeStr
        {
            get
            {
                switch (PostType)
                {
                    case Type.Info:
                        return "Info";
                    case Type.Error:
                        return "Fel";
                    case Type.Warning:
                        return "Varning";
                    case Type.Debug:
                        return "Debug";
                }
                // This is reached only for a value outside the four members, such as (Type)7.
                return null;
            }
        }

        public DateTime? Time { get; private set; }

        /// <summary>
        /// Textformatering av Time.
        /// </summary>
        public string TimeStr => Time?.ToString("yyyy-MM-dd HH:mm:ss");

        /// <summary>
        /// Meddelandestext.
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// Postens bakgrundsfärg i listvisningen.
        /// </summary>
        public SolidColorBrush Color
        {
            get
            {
                // The flag is checked before the type, so the synthetic missing-SyncEnd post,
                // which has type Error, is not drawn red.
                if (_isNoSyncEndError)
                {
                    return Brushes.Black;
                }

                switch (PostType)
                {
                    case Type.Info:
                        // Each read parses the hex string into a new brush.
                        return (SolidColorBrush)new BrushConverter().ConvertFrom("#c2ff73");
                    case Type.Error:
                        return (SolidColorBrush)new BrushConverter().ConvertFrom("#ff4539");
                    case Type.Warning:
                        return (SolidColorBrush) new BrushConverter().ConvertFrom("#ffff85");
                    case Type.Debug:
                        return Brushes.LightCyan;
                }
                return Brushes.White;
            }
        }

        public SolidColorBrush ForegroundColor
        {
            get
            {
                if (_isNoSyncEndError)
                {
                    return Brushes.White;
                }
                return Brushes.Black;
            }
        }

        /// <summary>
        /// isNoSyncEndError defaults to false; in the code shown, only ParseSyncRun passes true.
        /// </summary>
        public LogPost(Type type, DateTime? time, string text, bool isNoSyncEndError = false)
        {
            PostType = type;
            Time = time;
            Text = text;
            _isNoSyncEndError = isNoSyncEndError;
        }

        /// <summary>
        /// The member names must match the log's element names exactly, because ParseLogPost turns
        /// element names into this enum.
        /// </summary>
        public enum Type
        {
            Info,
            Error,
            Warning,
            Debug
        }
    }
}
