/*
 * Reads a log file made of XML elements with no single root and builds a LogInfo of sync runs from
 * it. The whole text is wrapped in a Root element and read forward with an XmlReader. Each
 * SyncStart element opens a SyncRun, which collects the following elements whose names match a
 * LogPost.Type until a SyncEnd or the next SyncStart. The file name without extension becomes the
 * company name. Errors reach MainWindow in three forms: a missing file is rethrown unchanged, any
 * other read failure becomes OpenFileException, and any failure while reading the XML becomes
 * ParseException.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace LogReader
{
    /// <summary>
    /// Hanterar tolkningen av text från en logg.
    /// </summary>
    internal class LogInfoParser
    {

        /// <summary>
        /// Tolkar en loggfil.
        /// </summary>
        public static LogInfo ParseLogFile(string filePath)
        {
            // This default is kept only if GetFileNameWithoutExtension throws.
            var company = "Okänt företag";
            try
            {
                company = Path.GetFileNameWithoutExtension(filePath);
            }
            catch (Exception)
            {
                //  Vid eventuella fel returnas ett objekt med ett viss
                //  default bolagsnamn.
            }
            
            string fileText;
            // Without the added Root element, the reader would reject the second top-level
            // element, for example a post that follows a SyncStart.
            try
            {
                //  Det är inte en korrekt XML-fil. Kopiera in några loggar i
                //  valfri XML-editor för att se hur det ser ut.
                fileText = "<Root>\n" + File.ReadAllText(filePath, Encoding.Default) + "\n</Root>";
            }
            catch (FileNotFoundException)
            {
                // The exception is rethrown as it is, so MainWindow can tell a missing file apart
                // from a locked one and close instead of retrying.
                throw;
            }
            catch (Exception)
            {
                // Any other failure, such as the file being held by another process, becomes
                // OpenFileException, the only error MainWindow retries.
                throw new OpenFileException("Loggfilen kunde inte öppnas.\n\nEn trolig orsak är att den används av ett annat program.");
            }

            var logInfo = new LogInfo
                {
                    Company = company
                };

            try
            {
                using (Stream s = GenerateStreamFromString(fileText))
                {
                    XmlReader xmlReader = XmlReader.Create(s);
                    while (xmlReader.Read())
                    {
                        // This is a loop rather than an if because ParseSyncRun can return with
                        // the reader already on the next SyncStart; an extra Read here would skip
                        // that run. If it stops on SyncEnd or at the end of input, the condition
                        // fails and reading continues.
                        while ((xmlReader.NodeType == XmlNodeType.Element) && (xmlReader.Name == "SyncStart"))
                        {
                            //  Den aktiva noden är <SyncStart>.
                            var syncRun = ParseSyncRun(xmlReader);
                            logInfo.Add(syncRun);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Malformed XML, for example an unclosed element, and every other error inside the
                // reading loop all end up here.
                throw new ParseException("Loggfilen har en felaktig struktur och kan därför inte läsas in.");
            }

            return logInfo;
        }

        /// <summary>
        /// The writer is not disposed, because disposing it would also close the MemoryStream.
        /// Flush pushes the buffered text into the stream, and rewinding to position 0 lets the
        /// reader start at the first byte.
        /// </summary>
        private static Stream GenerateStreamFromString(string s)
        {
            var stream = new MemoryStream();
            var writer = new StreamWriter(stream);
            writer.Write(s);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Precondition: the reader is on a SyncStart element, whose Time attribute is read before
        /// the reader moves on. The method returns with the reader on the SyncEnd, on the next
        /// SyncStart, or at the end of input.
        /// </summary>
        private static SyncRun ParseSyncRun(XmlReader xmlReader)
        {
            var startTime = ParseTime(xmlReader);
            DateTime? endTime = null;
            var posts = new LogPosts();

            while (xmlReader.Read())
            {
                if (xmlReader.NodeType != XmlNodeType.Element)
                {
                    continue;
                }

                if (xmlReader.Name == "SyncEnd")
                {
                    //  Sista noden i SyncRunnen.
                    endTime = ParseTime(xmlReader);
                    break;
                }

                // The reader is left on the new SyncStart so the loop in ParseLogFile starts the
                // next run from it.
                if (xmlReader.Name == "SyncStart")
                {
                    //  Ny SyncStart innan SyncEnd i loggen.
                    //  Problemet löses genom att sluta med att parsa SyncRunnen här.
                    break;
                }

                //  Probably parsing a regular Post tag.
                var logPost = ParseLogPost(xmlReader);
                // ParseLogPost returns null for element names that are not LogPost.Type members,
                // and those elements are skipped.
                if (logPost != null)
                {
                    posts.Add(logPost);
                }
            }

            // A run that ends without SyncEnd gets an extra Error post with no time. The true flag
            // makes LogPost draw it white on black instead of error red.
            if (endTime==null)
            {
                posts.Add(new LogPost(
                            LogPost.Type.Error,
                            null,
                            "\"Synkning avslutad\" saknas i loggen.\nDet kan bero på att antingen öppnade du loggläsaren under en pågående synkning\n  -Se i så fall till att synkningen är klar innan du öppnar loggen igen.Eller så avbröts synkningen av ett fel\n  -Kontrollera i så fall fakturahanteringssystemet och verifiera att alla fakturor överförts korrekt.",
                            true));
            }

            return new SyncRun(startTime, endTime, posts);
        }

        private static LogPost ParseLogPost(XmlReader xmlReader)
        {
            LogPost.Type type;
            // The match is case-sensitive, so an element named Info becomes a post but one named
            // info is ignored.
            var isLogPost = Enum.TryParse(xmlReader.Name, false, out type);
            if (!isLogPost)
            {
                return null;
            }

            var postTime = ParseTime(xmlReader);
            var msgText = xmlReader.GetAttribute("Text");
            return new LogPost(type, postTime, msgText);
        }

        private static DateTime? ParseTime(XmlReader xmlReader)
        {
            var dateTimeStr = xmlReader.GetAttribute("Time");

            DateTime dateTime;
            // A missing or unparsable Time attribute gives null rather than an error. The text is
            // parsed using the current culture.
            var validTimeFormat = DateTime.TryParse(dateTimeStr, out dateTime);
            return validTimeFormat ? (DateTime?)dateTime : null;
        }

        /// <summary>
        /// Fel som kan kastas av ParseLogFile(string filePath).
        /// </summary>
        public class OpenFileException : Exception
        {
            public OpenFileException(string message) : base(message) { }
        }

        public class ParseException : Exception
        {
            public ParseException(string message) : base(message) { }
        }
    }
}
