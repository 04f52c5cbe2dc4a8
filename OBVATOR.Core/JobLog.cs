using System;
using System.IO;
using System.Linq;
using System.Text;
using Edison.Model;
using Edison.Repositories.Potens;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Repository.Hierarchy;

namespace OBVATOR.Core
{
    /// <summary>
    /// En <tt>ILog</tt> objektet används av jobbklassen, dess logik och kopplade klasser for att logga eventuella fel samt logga information.
    /// Innan ett <tt>ILog</tt> kan skapas behövs ett avdelningsnummer for den bolagsinstans som ska synkroniseras, och kan med 
    /// fördel genereras från denna klass. Logfilen skapas i avdelningsnummer-katalogen i den Edisonkatalog som returneras av metoden
    /// <tt>EdisonDataBase.InitializeFromRegistry</tt>
    /// </summary>
    public class JobLog
    {
        /// <summary>
        /// Size limit in bytes for the log file. It is checked only when a job log is created,
        /// never while logging, so a single run can push the file past it.
        /// </summary>
        private const int _fileMaxSize = 75000000;

        /// <summary>
        /// Skapar denna klass en <tt>ILog</tt> som skriver till en loggfil döpt efter avdelningsnumret. Instansen får anropaliggande
        /// klass som namespace.
        /// </summary>
        /// <param name="company">Det bolag som loggen ska skapas för.</param>
        /// <param name="edisonDatabasePath">Sökattigen på Edisondatabasen.</param>
        /// <returns>En <tt>ILog</tt>-instans som logar allt synkroniseringsjobbet tar sig för.</returns>
        public static ILog CreateJobLog(Company company, string edisonDatabasePath)
        {
            // Trimming must happen before the appender is attached. Once a file appender exists it
            // writes to this file, and swapping files under it would split the output.
            _restrictFileSize(company, edisonDatabasePath);

            // The logger name depends only on the company name, and log4net returns the same
            // logger each time. Appenders and level set here therefore carry over to later calls
            // for the same company.
            var log = LogManager.GetLogger("OBVATOR." + company.Name);
            var logger = (Logger)log.Logger;

            // Lägg till en appender om denna logger ännu inte har en sådan
            string fileAppenderName = _createFileAppenderName(company);
            // Without this check, every call would add another appender to the same logger and
            // each entry would be written once per call made so far.
            if (!_loggerHasAppender(logger, fileAppenderName))
            {
                logger.AddAppender(_createFileAppender(company, edisonDatabasePath));
            }

            // Sätt loggnivå
            logger.Level = ObvatorSettings.DetailedLogging ? Level.Debug : Level.Info;

            return log;
        }

        /// <summary>
        /// Shrinks the log to about three quarters of the size limit by keeping only its newest
        /// lines. It does nothing when the file is within the limit. Any failure is swallowed so
        /// that logging can still start. If the file does not exist, FileInfo.Length throws and
        /// nothing is trimmed.
        /// </summary>
        private static void _restrictFileSize(Company company, string edisonDatabasePath)
        {
            string logFileFull = null;
            string logFileFullTemp = null;
            try
            {
                logFileFull = GetLogFilePathAndFilename(company.Id, edisonDatabasePath);
                var logFileInfo = new FileInfo(logFileFull);
                if (logFileInfo.Length > _fileMaxSize)
                {
                    // The whole file is read into memory. Reading and writing use the file
                    // appender's encoding, so the kept lines are written back unchanged.
                    var logFilelines = File.ReadLines(logFileFull, Encoding.Default).ToList();
                    var logFileTemp = logFileFull + "2";
                    using (var writer = new StreamWriter(logFileTemp, false, Encoding.Default))
                    {
                        // Worked example: a 100,000,000-byte file gives 100,000,000 / 56,250,000 ≈
                        // 1.78. Out of 1000 lines, 1000 / 1.78 = 562 are kept, so writing starts
                        // at line 438. This assumes lines of roughly equal length.
                        double deleteFactor = logFileInfo.Length/(_fileMaxSize*0.75f);
                        int firstLineToWrite = logFilelines.Count - (int) (logFilelines.Count/deleteFactor);
                        for (int i = firstLineToWrite; i < logFilelines.Count; i++)
                        {
                            writer.WriteLine(logFilelines[i]);
                        }
                        writer.Flush();
                        writer.Close();
                    }
                    // The original is renamed before the new file takes its name. If the second
                    // move fails, the catch block can restore the original from this name.
                    logFileFullTemp = logFileFull + "O";
                    File.Move(logFileFull, logFileFullTemp);
                    File.Move(logFileTemp, logFileFull);
                    File.Delete(logFileFullTemp);
                }
            }
            catch (Exception)
            {
                // Runs only when the original was moved away and the trimmed file did not take its
                // place. Errors during restore are ignored, and the file is left as it is.
                try
                {
                    // Återställ till ursprung, ifall originalfilen ligger kvar under det tillfälliga filnamnet
                    if ((!string.IsNullOrWhiteSpace(logFileFullTemp)) 
                        && (!string.IsNullOrWhiteSpace(logFileFull)) 
                        && (!File.Exists(logFileFull)) 
                        && (File.Exists(logFileFullTemp)))
                    {
                        File.Move(logFileFullTemp, logFileFull);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        private static string _createFileAppenderName(Company company)
        {
            // The appender name is keyed on company id while the logger is keyed on company name.
            // The duplicate check only finds appenders named this way.
            return company.Id + "_fileappender";
        }

        private static bool _loggerHasAppender(Logger logger, string appenderName)
        {
            foreach (var appender in logger.Appenders)
            {
                if (appender.Name == appenderName)
                {
                    return true;
                }
            }
            return false;
        }

        private static IAppender _createFileAppender(Company company, string edisonDatabasePath)
        {
            FileAppender fileAppender = new FileAppender();

            fileAppender.Name = _createFileAppenderName(company);
            fileAppender.File = GetLogFilePathAndFilename(company.Id, edisonDatabasePath);
            fileAppender.AppendToFile = true;
            // MinimalLock opens the file only for each write, so other processes can read it. It
            // also lets the trimming step on the next run rename it.
            fileAppender.LockingModel = new FileAppender.MinimalLock();

            // Entries are written as XML elements without a surrounding root element, so the file
            // as a whole is not one XML document.
            XLogLayout layout = new XLogLayout();
            fileAppender.Layout = layout;

            fileAppender.ActivateOptions();

            return fileAppender;
        }

        /// <summary>
        /// Skapar sökväg och filnamn där loggfil ska ligga för aktuellt bolag
        /// </summary>
        /// <param name="companyid">Bolagets id, Edisons avdelningsnummer</param>
        /// <param name="edisonDatabasePath">Sökvägen till avdelningsnumrets underkatalog i Edison</param>
        /// <returns></returns>
        public static string GetLogFilePathAndFilename(string companyid, string edisonDatabasePath)
        {
            var logFilePath = Path.Combine(edisonDatabasePath, companyid);
            return Path.Combine(logFilePath, companyid + ".ewil");
        }
    }

}
