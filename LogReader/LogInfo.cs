/*
 * Reads a sync log file that holds a sequence of XML elements with no single root, and turns it
 * into a LogInfo: a list of SyncRun objects, each with the LogPosts found between a SyncStart
 * element and its SyncEnd. ParseLogFile wraps the text in a Root element and walks it with one
 * forward-only XmlReader. It hands that reader to ParseSyncRun and ParseLogPost, which advance it,
 * so where they leave the reader steers the outer loop. Runs and posts expose WPF brushes for
 * display, and LogPosts.ToHtml renders a run's posts as an HTML table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Web;
using System.Windows.Media;

namespace LogReader
{
    //Innehåller all infomration som läses in från en loggfil
    public class LogInfo : List<SyncRun>
    {
        /// <summary>
        /// Set by ParseLogFile to the log file's name without extension, or to a fixed fallback
        /// text if getting that name throws.
        /// </summary>
        public string Company { get; set; }
    }

    //En synkvariant
    public class SyncRun
    {
        public DateTime? StartTime { get; private set; }
        /// <summary>
        /// Null when StartTime is null; otherwise formatted with a fixed year-month-day, 24-hour
        /// pattern.
        /// </summary>
        public string StartTimeStr { get { return StartTime == null ? null : ((DateTime)StartTime).ToString("yyyy-MM-dd HH:mm:ss"); } }

        /// <summary>
        /// Null when the run had no SyncEnd element, or when its Time attribute could not be
        /// parsed.
        /// </summary>
        public DateTime? EndTime { get; private set; }
        public string EndTimeStr { get { return EndTime == null ? null : ((DateTime)EndTime).ToString("yyyy-MM-dd HH:mm:ss"); } }

        public LogPosts Posts { get; private set; }

        /// <summary>
        /// Recomputed on every access. For a run without an end, the count includes the error post
        /// that ParseSyncRun appends.
        /// </summary>
        public int NumErrors { get { return Posts.Where(p => p.PostType == LogPost.Type.Error).Count(); } }
        public int NumWarnings { get { return Posts.Where(p => p.PostType == LogPost.Type.Warning).Count(); } }

        public SolidColorBrush Color
        {
            get
            {
                // Order matters here. An unfinished run shows black, with white text from
                // ForegroundColor, even though ParseSyncRun gave it an error post, so it is not
                // coloured like an ordinary error run.
                if (EndTime == null) return Brushes.Black;
                // Each access builds a new brush from a hex string via BrushConverter.
                if (NumErrors > 0) return new BrushConverter().ConvertFrom("#ff4539") as SolidColorBrush;
                if (NumWarnings > 0) return new BrushConverter().ConvertFrom("#ffff85") as SolidColorBrush;
                return new BrushConverter().ConvertFrom("#c2ff73") as SolidColorBrush;
            }
        }

        public SolidColorBrush ForegroundColor
        {
            get
            {
                if (EndTime == null) return Brushes.White;
                return Brushes.Black;
            }
        }

        public SyncRun(DateTime? startTime, DateTime? endTime, LogPosts posts)
        {
            StartTime = startTime;
            EndTime = endTime;
            Posts = posts;
        }
    }

    //Innehåller alla loggposter mellan SyncStart och SyncEnd taggarna
    public class LogPosts : List<LogPost>
    {
        /// <summary>
        /// Builds a three-column table of time, type and text, with one row per post in list order.
        /// Debug posts are left out entirely, and each cell's background follows the post type.
        /// </summary>
        public string ToHtml()
        {
            var html = new StringBuilder();
            html.Append("<table border=\"0\" cellspacing=\"0\" cellpadding=\"0\" width=\"100%\">");

            html.Append("<tr>");
            HeaderCell(html, "Tidpunkt", 120);
            HeaderCell(html, "Feltyp", 50);
            HeaderCell(html, "Text", 290);
            html.Append("</tr>");

            foreach (var post in this)
            {
                var type = post.PostType;
                if (type == LogPost.Type.Debug) continue;
                html.Append("<tr>");
                // Only the text column wraps; the time and type cells are rendered with nowrap.
                DataCell(html, 120, post.TimeStr, TypeToBackgroundColor(type));
                DataCell(html, 50, post.PostTypeStr, TypeToBackgroundColor(type));
                DataCell(html, 290, post.Text, TypeToBackgroundColor(type), true);
                html.Append("</tr>");
            }

            return html.ToString();
        }

        /// <summary>
        /// Info, Debug and any other value share a white background; only errors and warnings are
        /// tinted.
        /// </summary>
        private string TypeToBackgroundColor(LogPost.Type type)
        {
            switch (type)
            {
                case LogPost.Type.Info: return "white";
                case LogPost.Type.Error: return "#FFE0E0";
                case LogPost.Type.Warning: return "#FFF5E1";
                case LogPost.Type.Debug: return "white";
                default: return "white";
            }
        }

        private static void HeaderCell(StringBuilder builder, string text, int width)
        {
            // The same number is used both as the HTML width attribute and as a CSS width in
            // points.
            builder.AppendFormat("<td width=\"{0}\" valign=\"top\" style='width:{1}pt;background:#FFE5AC; padding:1.5pt 3.75pt 1.5pt 3.75pt'>",
                width, width);
            builder.AppendLine("<p style='line-height:14.25pt;font-size:9.0pt;font-family:\"Arial\",sans-serif;color:#555555'><b>");
            builder.AppendLine(text);
            builder.AppendLine("</b></p></td>");
        }

        private static void DataCell(StringBuilder builder, int width, string text, string bgcolor = "white", bool wrap = false)
        {
            if (wrap) builder.AppendFormat("<td width=\"{0}\" valign=\"top\" style='width:{1}pt;background:{2};padding:1.5pt 3.75pt 1.5pt 3.75pt'>",
                width, width, bgcolor);
            else builder.AppendFormat("<td width=\"{0}\" valign=\"top\" nowrap=\"nowrap\" style='width:{1}pt;white-space:nowrap;background:{2};padding:1.5pt 3.75pt 1.5pt 3.75pt'>",
                width, width, bgcolor);

            //Texten kan innehålla blanksteg och radbrytningar. Byt ut dessa mot snygga tecken i HTML.
            text = (text ?? "").Replace("\r", ""); //Ny rad i windows-format är CR LF. CR tar vi bort, LF löser html genom radbrytning.
            // For "a\r\n  b", removing CR leaves "a\n  b", which gives two paragraphs: "a" and
            // "&nbsp;&nbsp;b". Null text becomes one empty paragraph.
            var rows = text.Split('\n'); //Varje ny rad blir ett eget textblock (P)
            foreach (var row in rows)
            {
                builder.AppendLine("<p style='line-height:14.25pt;margin-top:2px;margin-bottom:2px;font-size:9.0pt;font-family:\"Arial\",sans-serif;color:#333333'>");
                // Encoding first stops <, > and & from becoming markup. Replacing spaces
                // afterwards keeps runs of spaces that HTML would otherwise collapse. In the
                // reverse order, the & of each &nbsp; would itself get encoded.
                builder.AppendLine(HttpUtility.HtmlEncode(row).Replace(" ", "&nbsp;"));
                builder.AppendLine("</p>");
            }

            builder.AppendLine("</td>");
        }
    }

    //En post i synklogen
    public class LogPost
    {
        /// <summary>
        /// Member names double as XML element names: ParseLogPost only accepts elements named
        /// exactly Info, Error, Warning or Debug, matched case-sensitively.
        /// </summary>
        public enum Type { Info, Error, Warning, Debug };

        public Type PostType { get; private set; }
        public string PostTypeStr
        {
            get
            {
                switch (PostType)
                {
                    case Type.Info: return "Info";
                    case Type.Error: return "Fel";
                    case Type.Warning: return "Varning";
                    case Type.Debug: return "Debug";
                    default: return null;
                }
            }
        }
        public DateTime? Time { get; private set; }
        public string TimeStr { get { return Time == null ? null : ((DateTime)Time).ToString("yyyy-MM-dd HH:mm:ss"); } }
        public string Text { get; private set; }

        /// <summary>
        /// Marks the synthetic post that ParseSyncRun adds for a run without SyncEnd; it overrides
        /// the type-based colours below.
        /// </summary>
        private bool _isNoSyncEndError;

        public SolidColorBrush Color
        {
            get
            {
                // The flag wins over the Error type, giving black with white text instead of the
                // red used for ordinary errors.
                if (_isNoSyncEndError) return Brushes.Black;
                switch (PostType)
                {
                    case Type.Info: return new BrushConverter().ConvertFrom("#c2ff73") as SolidColorBrush;
                    case Type.Error: return new BrushConverter().ConvertFrom("#ff4539") as SolidColorBrush;
                    case Type.Warning: return new BrushConverter().ConvertFrom("#ffff85") as SolidColorBrush;
                    case Type.Debug: return Brushes.LightCyan;
                    default: return Brushes.White;
                }
            }
        }

        public SolidColorBrush ForegroundColor
        {
            get
            {
                if (_isNoSyncEndError) return Brushes.White;
                return Brushes.Black;
            }
        }

        public LogPost(Type type, DateTime? time, string text, bool isNoSyncEndError = false)
        {
            PostType = type;
            Time = time;
            Text = text;
            _isNoSyncEndError = isNoSyncEndError;
        }
    }

    public class LogInfoParser
    {
        public static LogInfo ParseLogFile(string filePath)
        {
            // Used only if extracting the name from the path throws.
            var companyName = "Okänt företag";
            try
            {
                companyName = System.IO.Path.GetFileNameWithoutExtension(filePath);
            }
            catch (Exception)
            {
            }

            //Loggarna är skrivna i filappenderns kodning (Encoding.Default), så att svenska å, ä och ö läses rätt.
            string xmlString;
            try
            {
                // Several top-level elements do not form a well-formed XML document, so wrapping
                // them in Root gives the reader a single root element.
                xmlString = "<Root>\n" + System.IO.File.ReadAllText(filePath, System.Text.Encoding.Default) + "\n</Root>";
            }
            catch (FileNotFoundException)
            {
                // A missing file propagates unchanged, while any other read failure becomes an
                // OpenFileException with a user-facing message.
                throw ; //Gråter inte över denna utan skickar vidare.
            }
            catch (Exception)
            {
                throw new OpenFileException("Loggfilen kunde inte öppnas.\n\nEn trolig orsak är att den används av ett annat program.");
            }

            //Tolka
            var parsedLog = new LogInfo()
            {
                Company = companyName
            };
            // Any exception while reading, including an XmlException from malformed markup,
            // discards the partly built LogInfo and surfaces as a ParseException.
            try
            {
                using (var stream = GenerateStreamFromString(xmlString))
                {
                    XmlReader xmlReader = XmlReader.Create(stream);
                    while (xmlReader.Read())
                    {
                        // This is a while, not an if. ParseSyncRun can stop on the next SyncStart,
                        // leaving the reader already on it, and this loop then parses that run at
                        // once. An if would let Read step past it, and that run would be lost.
                        while (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "SyncStart")
                        {
                            var syncRun = ParseSyncRun(xmlReader);
                            parsedLog.Add(syncRun);
                        }
                    }
                }
            }
            catch (Exception)
            {
                //Tolkningen misslyckades, visa felmeddelande
                throw new ParseException("Loggfilen har en felaktig struktur och kan därför inte läsas in.");
            }

            return parsedLog;
        }

        [Serializable]
        public class OpenFileException : Exception
        {
            public OpenFileException(string message) : base(message) { }
        }

        [Serializable]
        public class ParseException : Exception
        {
            public ParseException(string message) : base(message) { }
        }

        //gör om en sträng till en ström-objekt, behövs för XML-parsning (XMLreader vill ha stream som input)
        private static Stream GenerateStreamFromString(string s)
        {
            // The StreamWriter writes UTF-8, which XmlReader assumes when no byte order mark or
            // declaration says otherwise. The writer is flushed but not disposed, because
            // disposing it would close this MemoryStream. Position is rewound so that reading
            // starts at the first byte.
            var stream = new MemoryStream();
            var writer = new StreamWriter(stream);
            writer.Write(s);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }

        //Tolka innehållet
        private static SyncRun ParseSyncRun(XmlReader xmlReader)
        {
            //Starttid
            var startTime = ParseTime(xmlReader);
            // Stays null unless a SyncEnd with a parseable Time is reached, so a SyncEnd with a
            // bad time is handled below like a missing one.
            DateTime? endTime = null;

            var logPosts = new LogPosts();

            //Tolka innehållet i noden
            while (xmlReader.Read())
            {
                // Posts carry their data in attributes, so only element nodes are inspected. Text,
                // whitespace and end tags are skipped.
                if (xmlReader.NodeType != XmlNodeType.Element) continue;
                if (xmlReader.Name == "SyncEnd")
                {
                    //Sluttid
                    endTime = ParseTime(xmlReader);
                    break;
                }

                // The reader is left on this new SyncStart, so the loop in ParseLogFile starts the
                // next run from it.
                if (xmlReader.Name == "SyncStart")
                {
                    //Ooops, tolkningen ramlade omsync
                    break;
                }

                // Elements whose name is not a LogPost.Type are ignored.
                var post = ParseLogPost(xmlReader);
                if (post != null)
                    logPosts.Add(post);
            }

            //Hoppsan! En synk-loggpost utan SyncEnd. Lägg i så fall till en error
            if (endTime == null)
                logPosts.Add(new LogPost(LogPost.Type.Error, null, 
                    "\"Synkning avslutad\" saknas i loggen.\n" +
                    "Det kan bero på att antingen öppnade du loggläsaren under en pågående synkning\n" +
                    "  -Se i så fall till att synkningen är klar innan du öppnar loggen igen.\n" +
                    "Eller så avbröts synkningen av ett fel\n" +
                    "  -Kontrollera i så fall fakturahanteringssystemet och verifiera att alla fakturor överförts korrekt.", true));

            return new SyncRun(startTime, endTime, logPosts);
        }

        //Läs in en loggpost
        private static LogPost ParseLogPost(XmlReader xmlReader)
        {
            LogPost.Type type;
            // Matches member names case-sensitively; a null result tells ParseSyncRun to skip the
            // element.
            if (!Enum.TryParse(xmlReader.Name, false, out type)) return null;
            var time = ParseTime(xmlReader);
            // Null when the attribute is missing; DataCell renders null as an empty cell.
            var text = xmlReader.GetAttribute("Text");
            return new LogPost(type, time, text);
        }

        //Hämta Time-attrubutet och läs tiden från det
        private static DateTime? ParseTime(XmlReader xmlReader)
        {
            var timeValue = xmlReader.GetAttribute("Time");
            DateTime time;
            // Parsed with the current culture's rules. A missing attribute or an unrecognised
            // value yields null rather than an exception.
            if (DateTime.TryParse(timeValue, out time)) return time;
            return null;
        }
    }
}
