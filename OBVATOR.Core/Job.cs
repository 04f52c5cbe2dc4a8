/*
 * Runs one company's synchronization through nine work packages that all write into a single
 * shared job result. Start picks the fiscal year, hands it to the invoice package, runs the eight
 * base-data packages and then the invoice package, and ends by logging a summary and an end
 * marker. Stop and SetStepListener pass the same call on to all nine packages. Exceptions inside
 * Start are logged and recorded on the result instead of being rethrown, while NumberOfSteps logs
 * and rethrows them.
 */
using System;
using Edison.Model;
using Edison.Repositories.Potens;
using log4net;

namespace OBVATOR.Core
{
    /// <summary>
    /// Runs one synchronization of one company: master data first, then invoices, and writes start
    /// and end markers to the log.
    /// </summary>
    public class Job : IJob, IStepAble
    {
        /// <summary>
        /// Selects the message WriteEndOfSyncToLogFile writes. The two values used from the catch
        /// blocks in Start leave out the result summary, because the job stopped part way through.
        /// </summary>
        enum SyncEndType
        {
            AaaalsWeeelll,
            AnErrorOccurred,
            AnErrorOccurred_WithResult,
            AFatalErrorShitShitShit
        }

        readonly WorkPackage<IAccount> _accountWorkPackage;
        readonly ActiveYearPicker _activeYearPicker;
        readonly Company _company;
        readonly WorkPackage<ICostPool> _costPoolWorkPackage;
        readonly WorkPackage<Currency> _currencyWorkPackage;
        readonly string _draravoDatabasePath;
        readonly bool _fullSynchronize;
        readonly WorkPackage<IInvoice> _invoiceDifferenceWorkPackage;
        readonly InvoiceWorkPackage _invoiceWorkPackage;
        readonly IJobResult _jobResult;
        readonly ILog _log;
        readonly WorkPackage<Period> _periodWorkPackage;
        readonly WorkPackage<Project> _projectWorkPackage;
        readonly WorkPackage<ISupplier> _supplierWorkPackage;
        readonly WorkPackage<VatInformation> _vatWorkPackage;
        /// <summary>
        /// Stays null unless the FiscalYear setter is called, in which case SetFiscalYear asks the
        /// active year picker instead.
        /// </summary>
        FiscalYear _fiscalYear;

        public Job(WorkPackage<IAccount> accountWorkPackage, WorkPackage<ICostPool> costPoolWorkPackage,
                   WorkPackage<Period> periodWorkPackage, WorkPackage<Currency> currencyWorkPackage,
                   WorkPackage<ISupplier> supplierWorkPackage, WorkPackage<Project> projectWorkPackage,
                   WorkPackage<VatInformation> vatWorkPackage,
                   WorkPackage<IInvoice> invoiceDifferenceWorkPackage, InvoiceWorkPackage invoiceWorkPackage,
                   ActiveYearPicker activeYearPicker, Company company, ILog log,
                   string edisonDatabasePath, bool fullSynchronize, bool update)
        {
            _accountWorkPackage = accountWorkPackage;
            _costPoolWorkPackage = costPoolWorkPackage;
            _periodWorkPackage = periodWorkPackage;
            _currencyWorkPackage = currencyWorkPackage;
            _supplierWorkPackage = supplierWorkPackage;
            _projectWorkPackage = projectWorkPackage;
            _vatWorkPackage = vatWorkPackage;
            _invoiceDifferenceWorkPackage = invoiceDifferenceWorkPackage;
            _invoiceWorkPackage = invoiceWorkPackage;
            _activeYearPicker = activeYearPicker;
            _company = company;
            _log = log;
            _draravoDatabasePath = edisonDatabasePath;
            _fullSynchronize = fullSynchronize;
            // Created once per Job and never reset by Start, so a second Start on the same
            // instance adds to the counts from the first run.
            _jobResult = new JobResult();
        }

        public IJobResult JobResult { get { return _jobResult; } }
        public FiscalYear FiscalYear { set { _fiscalYear = value; } }
        /// <summary>
        /// True only while TransferBaseData or TransferPayments is running.
        /// </summary>
        public bool IsStarted { get; private set; }
        public ILog Log { get { return _log; } }

        public int NumberOfSteps
        {
            get
            {
                try
                {
                    // Reading the step count also fixes the fiscal year on the invoice package, so
                    // it has a side effect.
                    SetFiscalYear();
                    // These are read in a different order from the one Start runs the packages in;
                    // only the sum is used. For example, eight base packages reporting 2 each plus
                    // the invoice package's fixed 1 give 17.
                    var accountSteps = _accountWorkPackage.NumberOfSteps;
                    var costPoolSteps = _costPoolWorkPackage.NumberOfSteps;
                    var periodSteps = _periodWorkPackage.NumberOfSteps;
                    var currencySteps = _currencyWorkPackage.NumberOfSteps;
                    var supplierSteps = _supplierWorkPackage.NumberOfSteps;
                    var projectSteps = _projectWorkPackage.NumberOfSteps;
                    var vatSteps = _vatWorkPackage.NumberOfSteps;
                    var invoiceDiffSteps = _invoiceDifferenceWorkPackage.NumberOfSteps;
                    var invoiceSteps = _invoiceWorkPackage.NumberOfSteps;
                    return accountSteps
                           + costPoolSteps
                           + periodSteps
                           + currencySteps
					       + supplierSteps
                           + projectSteps
                           + vatSteps
                           + invoiceDiffSteps
                           + invoiceSteps;
                }
                catch (Exception ex)
                {
                    // The error is logged and then rethrown, so callers asking for the step count
                    // still see the failure, unlike Start, which swallows it.
                    LogError(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Every package gets the same listener, so progress from all steps, including per-invoice
        /// messages, goes to one place.
        /// </summary>
        public void SetStepListener(IStepListener stepListener)
        {
            _accountWorkPackage.SetStepListener(stepListener);
            _costPoolWorkPackage.SetStepListener(stepListener);
            _periodWorkPackage.SetStepListener(stepListener);
            _currencyWorkPackage.SetStepListener(stepListener);
            _supplierWorkPackage.SetStepListener(stepListener);
            _projectWorkPackage.SetStepListener(stepListener);
            _vatWorkPackage.SetStepListener(stepListener);
            _invoiceDifferenceWorkPackage.SetStepListener(stepListener);
            _invoiceWorkPackage.SetStepListener(stepListener);
        }

        public IJobResult Start()
        {
            // Taken before SetFiscalYear so the logged duration covers the whole job, including
            // the year lookup.
            var jobStartTime = DateTime.Now;
            try
            {
                // This must come before TransferPayments, because InvoiceWorkPackage.Work throws
                // when no year has been assigned. If the picker returns null, the log line below
                // throws and Start ends in the general catch.
                var fiscalYear = SetFiscalYear();

                Log.InfoFormat("Företag i Draravo: {0} Räkenskapsår {1}", _company.Id, fiscalYear.StartDate.ToShortDateString());
                Log.DebugFormat("Sökväg till datakatalog: {0}", _draravoDatabasePath);

                if (_fullSynchronize)
                {
                    Log.Info("Tvingad synkronisering.");
                }

                // Base data goes in before invoices, so accounts, suppliers and the other master
                // data an invoice refers to are imported first.
                TransferBaseData();
                TransferPayments();

                // Damaged invoices still let the job finish; they only change the end message
                // written to the log.
                if (_jobResult.HasDamagedInvoices)
                    WriteEndOfSyncToLogFile(SyncEndType.AnErrorOccurred_WithResult, jobStartTime);
                else
					WriteEndOfSyncToLogFile(SyncEndType.AaaalsWeeelll, jobStartTime);
                
                // This is the same instance the JobResult property exposes, so callers may read
                // either one.
                return _jobResult;
            }
            catch (EdisonFatalException fatalException)
            {
                // Fatal and other exceptions are kept apart only to choose the log message; both
                // return the partly filled result instead of throwing.
                _jobResult.Error("DraravoFatalException i synkroniseringsjobb");
                WriteExceptionToLogFile(SyncEndType.AFatalErrorShitShitShit, fatalException, jobStartTime);
                return _jobResult;
            }
            catch (Exception ex)
            {
                _jobResult.Error("Undantagsfel i synkroniseringsjobb. Se loggen för mer information.");
                // Goes through WriteExceptionToLogFile, so the error details are logged before the
                // end marker is written.
                WriteExceptionToLogFile(SyncEndType.AnErrorOccurred, ex, jobStartTime);
                return _jobResult;
            }
        }

        public void Stop()
        {
            // Stop only sets flags on the packages. The invoice package checks its flag between
            // invoices, so Start can keep running briefly after Stop returns.
            Log.InfoFormat("Stoppar synkronisering av företag {0} - {1}", _company.Id, _company.Name);
            _accountWorkPackage.Stop();
            _costPoolWorkPackage.Stop();
            _periodWorkPackage.Stop();
            _currencyWorkPackage.Stop();
            _supplierWorkPackage.Stop();
            _projectWorkPackage.Stop();
            _vatWorkPackage.Stop();
            _invoiceDifferenceWorkPackage.Stop();
            _invoiceWorkPackage.Stop();
        }

        public void TransferBaseData()
        {
            // IsStarted is reset only on a normal return; an exception leaves it true.
            IsStarted = true;
            // Nothing here catches exceptions, so a failure in one package skips every later
            // package, including the invoice import, and leaves IsStarted true. All packages write
            // into the same result.
            _accountWorkPackage.Work(JobResult);
            _costPoolWorkPackage.Work(JobResult);
            _projectWorkPackage.Work(JobResult);
            _periodWorkPackage.Work(JobResult);
            _currencyWorkPackage.Work(JobResult);
            _vatWorkPackage.Work(JobResult);
            _supplierWorkPackage.Work(JobResult);
            _invoiceDifferenceWorkPackage.Work(JobResult);
            IsStarted = false;
        }

        public void TransferPayments()
        {
            IsStarted = true;
            // Uses the year that Start's call to SetFiscalYear assigned to this package.
            _invoiceWorkPackage.Work(JobResult);
            IsStarted = false;
        }

        /// <summary>
        /// Start never calls this method, so the caller must write the start marker itself. The
        /// matching end marker is written automatically by WriteEndOfSyncToLogFile.
        /// </summary>
        public void WriteSyncStartToLog(String foretagsnamn)
        {
            // The xmlType property marks this entry for the log layout and is removed at once so
            // later entries are not tagged.
            log4net.ThreadContext.Properties["xmlType"] = "SyncStart";
            Log.Info(foretagsnamn);
            log4net.ThreadContext.Properties.Remove("xmlType");
        }

        public void WriteSyncEndToLog()
        {
            log4net.ThreadContext.Properties["xmlType"] = "SyncEnd";
            // The message is empty, so the entry carries only the SyncEnd tag.
            Log.Info("");
            log4net.ThreadContext.Properties.Remove("xmlType");
        }

        private void WriteExceptionToLogFile(SyncEndType a_endOfSyncStatus, Exception a_exception, DateTime a_startTime)
        {
            // The error is logged before the end marker so that its details fall inside this job's
            // block in the log.
            LogError(a_exception);
            WriteEndOfSyncToLogFile(a_endOfSyncStatus, a_startTime);
        }

        private void WriteEndOfSyncToLogFile(SyncEndType a_endOfSyncStatus, DateTime a_startTime)
        {
            // Uses the local clock, the same source as the start time taken in Start.
            var syncTime = DateTime.Now - a_startTime;
            switch (a_endOfSyncStatus)
            {
                case SyncEndType.AaaalsWeeelll:
                    Log.InfoFormat("Synkroniseringsjobb avslutades utan fel. Det tog {0}. Resultat: {1}", FormatTimespanWithoutZero(syncTime), _jobResult.ToShortString());
                    break;
                case SyncEndType.AnErrorOccurred:
                    Log.InfoFormat("Synkroniseringsjobb avslutades med fel och avbröts efter {0}.", FormatTimespanWithoutZero(syncTime));
                    break;

                case SyncEndType.AnErrorOccurred_WithResult:
                    Log.InfoFormat("Synkroniseringsjobb avslutades med fel och avbröts efter {0}. Resultat: {1}", FormatTimespanWithoutZero(syncTime), _jobResult.ToShortString());
                    break;

                case SyncEndType.AFatalErrorShitShitShit:
                    Log.InfoFormat("Synkroniseringsjobb avslutades med fatalt fel efter {0}.", FormatTimespanWithoutZero(syncTime));
                    break;
            }
            WriteSyncEndToLog();
        }

        /// <summary>
        /// Shows only non-zero parts in Swedish, largest first. For 1 hour, 0 minutes and 5 seconds
        /// it gives "1 timmar och 5 sekunder". Whole minutes with zero seconds still end in "mindre
        /// än en sekund", for example "2 minuter och mindre än en sekund".
        /// </summary>
        private String FormatTimespanWithoutZero(TimeSpan a_timespanToFormat)
        {
            String t_timeString = "mindre än en sekund";

            // Milliseconds are ignored, so 0.9 seconds gives "mindre än en sekund". Each larger
            // non-zero part is put in front, so 1 day and 3 seconds gives "1 dagar och 3
            // sekunder", with the zero hours and minutes skipped.
            if (a_timespanToFormat.Seconds > 0)
            {
                t_timeString = a_timespanToFormat.Seconds.ToString() + " sekunder";
            }
            if (a_timespanToFormat.Minutes > 0)
            {
                t_timeString = a_timespanToFormat.Minutes.ToString() + " minuter och " + t_timeString;
            }

            if (a_timespanToFormat.Hours > 0)
            {
                t_timeString = a_timespanToFormat.Hours.ToString() + " timmar och " + t_timeString;
            }

            if (a_timespanToFormat.Days > 0)
            {
                // Days is the largest unit, so a run of 40 hours shows as "1 dagar och 16 timmar
                // och mindre än en sekund".
                t_timeString = a_timespanToFormat.Days.ToString() + " dagar och " + t_timeString;
            }
            return t_timeString;
        }

        private void LogError(Exception exception)
        {
            // Message and stack trace are embedded in the format string, so a brace in either can
            // make ErrorFormat throw.
            _log.ErrorFormat(string.Format("Fel vid synkronisering av företag {0} - {1}.\nFelmeddelande:\n{2}\n{3}",
                                          _company.Id, _company.Name, exception.Message, exception.StackTrace));
        }

        private FiscalYear SetFiscalYear()
        {
            // An explicitly set year wins; otherwise the active year is asked for again on every
            // call.
            var fiscalYear = _fiscalYear ?? _activeYearPicker.GetActiveYear();
            // Assigned on every call, so the invoice package always uses the same year that Start
            // logs.
            _invoiceWorkPackage.FiscalYear = fiscalYear;
            return fiscalYear;
        }
    }
}
