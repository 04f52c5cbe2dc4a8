/*
 * Appends audit lines to a "behand.log" file in the company's first active fiscal-year directory
 * under the database path. Logga builds one semicolon-separated record: timestamp, fiscal year,
 * user and domain, machine, a numeric code, and the description. It then opens a writer through
 * the virtual CreateWriter, writes the line and disposes the writer, so each call opens and closes
 * the file. IOExceptions are logged, not thrown.
 */
using Edison.Model;
using log4net;
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;

namespace OBVATOR.Core
{
    public class BeHiLogger : IBeHiLogger
    {
        readonly Company _company;
        readonly IFiscalYearRepository _fiscalYearRepository;
        readonly ILog _log;

        readonly string _edisonDatabasePath;

        public BeHiLogger(string edisonDatabasePath, Company company, IFiscalYearRepository fiscalYearRepository, ILog log)
        {
            _edisonDatabasePath = edisonDatabasePath;
            _company = company;
            _fiscalYearRepository = fiscalYearRepository;
            _log = log;
        }

        protected virtual TextWriter CreateWriter()
        {
            // The directory is looked up on every write, so a change of active year takes effect
            // on the next call.
            var activeYear = _fiscalYearRepository.GetFirstActiveYearDirectory(_company);
            var activeYearsCompanyDir = Path.Combine(_edisonDatabasePath, _company.Id);
            var activeYearDir = Path.Combine(activeYearsCompanyDir, activeYear);
            var behiFile = Path.Combine(activeYearDir, "behand.log");

            // FileMode.Append creates the file when it is missing and otherwise writes after the
            // existing content.
            var fileStream = File.Open(behiFile, FileMode.Append);
            return new StreamWriter(fileStream, Encoding.Default);
        }

        public void Logga(FiscalYear fiscalYear, LogObjectType objecttype, LogAction logaction, LogContext logcontext, string description)
        {
            var builder = new StringBuilder();
            // Local time, not UTC, at second precision.
            builder.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            builder.Append(";");
            builder.Append(fiscalYear.ToString());
            builder.Append(";");
            builder.Append(Environment.UserName);
            builder.Append("@");
            builder.Append(Environment.UserDomainName);
            builder.Append(";");
            builder.Append(Environment.MachineName);
            builder.Append(";");
            builder.Append(Environment.UserDomainName);
            builder.Append(";");
            // The code is three numbers joined with no separator: the object type unpadded, then
            // the action and the context each padded to at least two digits by "0#". For example,
            // type 3, action 5 and context 12 give "30512".
            builder.Append((int)objecttype);
            builder.Append(((int)logaction).ToString("0#"));
            builder.Append(((int)logcontext).ToString("0#"));
            builder.Append(";");
            builder.Append(description);
            builder.Append(";");

            // Only IOException is caught; any other exception from opening or writing the file
            // reaches the caller.
            try
            {
                using (var writer = CreateWriter())
                {
                    writer.WriteLine(builder.ToString());
                }
            }
            catch (IOException e)
            {
                _log.Error("Kunde inte skriva till behandlingshistorikfilen.\r\n" + e.Message);
            }
        }
    }
}
