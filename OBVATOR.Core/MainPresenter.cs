/*
 * Drives the sync window. Initialize locks the Edison data directory, loads obvator.conf and fills
 * the view's company list, reading each company's last-run status from its job log. The Start
 * methods set CurrentAction, build an IJob for the configured company and run it through _runJob.
 * _runJob reports the result to the view and tracks successive errors and muting, saving both to
 * obvator.conf. StartAutoSync hands the loop to the nested BackgroundWorker, which runs every
 * unpaused company on a background thread, mails results and sleeps between passes. StopJob
 * signals both the running job and the worker.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml;
using Edison.Model;
using Edison.Repositories.Potens;
using OBVATOR.Model;
using OBVATOR.UserNotifications;
using log4net;
using LogReader;

namespace OBVATOR.Core
{
    /// <summary>
    /// Presenter for the sync window: owns the lock on the data directory, the loaded obvator.conf, the
    /// current action state and the single running job or timed worker.
    /// </summary>
    public class MainPresenter : IStepListener, IDisposable, ICore
    {
        /// <summary>
        /// Combined with the data directory by _lockEdisonPath to give the lock file's full path.
        /// </summary>
        private const string _lockFileName = "obvator.lock";
        private readonly IMainView _view;
        private Configuration _configuration;
        private IConfigurator _configurator;
        private LockFile _lockFile;
        /// <summary>
        /// Set only while _runJob is executing and cleared in its finally block, so a non-null
        /// value means a job is in progress.
        /// </summary>
        private IJob _runningJob;
        /// <summary>
        /// Non-null from StartAutoSync until StopJob clears it; IsAJobStarted reads both this and
        /// _runningJob.
        /// </summary>
        private BackgroundWorker _worker;
        private ILog _log;
        /// <summary>
        /// Passed as showErrorReportMessageBox to _runJob by the worker thread, while the Start
        /// methods pass the interactive value below.
        /// </summary>
        private const bool _silentMode_DontInteractWithUser = false; // Don't display dialogs
        private const bool _interactiveMode_TalkToTheUser = true; // Display dialogs

        /// <summary>
        /// Start methods only take over the state when it is Idle or set it explicitly, and
        /// StartAllJobs reads Idle as the signal that StopJob was called.
        /// </summary>
        public enum Action
        {
            Idle,
            Running_OneJob,
            Running_OneJob_FullSync,
            Running_AllJobs,
            AutoSyncing
        };

        public Action CurrentAction { get; private set; }

        /// <summary>
        /// _configuration stays null until Initialize runs, so Initialize must be called before the
        /// list, the Start methods or the pause and mute accessors are used.
        /// </summary>
        public MainPresenter(IMainView view, IConfigurator configurator, ILog log)
        {
            _view = view;
            _configurator = configurator;
            _log = log;

            SendNotificationAboutError.Instance.SetReferenceToObvatorSettings(this);
        }

        public Configuration Configuration
        {
            get { return _configuration; }
        }

        /// <summary>
        /// Built from the configurator's path, while the pause, mute and error-count setters save
        /// to ObvatorSettings.EdisonPath; the two only reach the same file when those paths agree.
        /// </summary>
        private string _obvatorConfPath
        {
            get { return _configurator.DatabasePath + "\\obvator.conf"; }
        }

        public List<string> Get_ObvatorSettings_ListErrorReportMailAddresses()
        {
            return ObvatorSettings.ListErrorReportMailAddresses;
        }

        public void Dispose()
        {
            // Relies on Initialize having run, because _lockFile is only created in
            // _lockEdisonPath.
            _lockFile.Dispose();
        }

        /// <summary>
        /// Jobs call back here after _runJob registers the presenter with SetStepListener, and each
        /// step is forwarded to the view's progress display.
        /// </summary>
        public void Step(Company company, string message)
        {
            _view.PerformStep(company, message);
        }

        public void Step(Company company)
        {
            _view.PerformStep(company, "");
        }

        /// <summary>
        /// Any earlier lock is released first, so calling Initialize again does not keep the old
        /// directory locked.
        /// </summary>
        private void _lockEdisonPath(string edisonDatabasePath)
        {
            if (_lockFile != null)
            {
                _lockFile.Unlock();
            }

            string lockFilePath = Path.Combine(edisonDatabasePath, _lockFileName);

            _lockFile = new LockFile(lockFilePath, _log);
            
            // The directory check comes before TryLock, so a missing directory is reported as such
            // rather than as a lock that cannot be taken.
            if (!Directory.Exists(edisonDatabasePath))
            {
                _view.WarnUser("Den angivna sökvägen till edisons datakatalog " + edisonDatabasePath + " kan inte hittas.\r\nProgrammet avslutas");
                _view.HaltApplication();
            }

            // When the lock cannot be taken, the user is warned and the application is halted.
            if (!_lockFile.TryLock())
            {
                _view.WarnUser("OBVATOR kan bara användas av en användare åt gången, \noch bara när tjänsten 'OBVATOR Service' är stoppad.\r\n\nProgrammet avslutas");
                _view.HaltApplication();
            }
        }

        /// <summary>
        /// Rebuilds the view's list in obvator.conf order, adding each company with its fiscal year
        /// start and its last-run status from GetLastStatus.
        /// </summary>
        public void ReloadList()
        {
            _view.ClearCompanies();
            ICompanyRepository repository = _configurator.GetCompanyRepository(); 
            foreach (CompanyConfiguration companyConfiguration in _configuration.Companies)
            {
                try
                {
                    _view.LogJobInfo("Try to load config for " + companyConfiguration.CompanyId);
                    Company company = repository.Get(companyConfiguration.CompanyId);
                    // A company with no fiscal year in obvator.conf falls back to the year the
                    // active-year picker chooses.
                    FiscalYear fiscalYear = companyConfiguration.FiscalYear ?? _getFirstFiscalYear(company);
                    // Uses the same per-company log path as GetLogFilePath and the worker's
                    // _getLastLogEntry.
                    var logFile = JobLog.GetLogFilePathAndFilename(company.Id, _configurator.DatabasePath);
                    DateTime? lastRun;
                    string resultText;
                    WorkStatus? status;
                    GetLastStatus(logFile, out lastRun, out resultText, out status);

                    _view.AddCompany(company, fiscalYear.StartDate, lastRun, resultText, status);

                }
                catch (ArgumentException e)
                {
                    _view.WarnUser("Ett företag finns utpekat i OBVATOR.CONF, men saknas i Edisons databaskatalog." +
                                  "\r\n" + e.Message);
                    continue;
                }
            }
        }
        /// <summary>
        /// Every SyncStart resets the results, so after the scan they describe only the last run.
        /// For example, SyncStart, Warning, Error, SyncEnd gives Error; SyncStart, SyncEnd gives
        /// Success; a failed run followed by a clean one gives Success.
        /// </summary>
        public static void GetLastStatus(string logFile, out DateTime? lastRun, out string resultText, out WorkStatus? status)
        {
            bool syncEndFound = false;
            lastRun = null;
            resultText = "";
            status = null;
            try
            {
                // The log holds several top-level elements, so it is wrapped in a single Root
                // element to make it one XML document the reader can parse.
                string logFileText = "<Root>\n" + File.ReadAllText(logFile, Encoding.Default) + "\n</Root>";
                using (var stream = _generateStreamFromString(logFileText))
                {
                    XmlReader reader = XmlReader.Create(stream);
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element && reader.Name == "SyncStart")
                        {
                            lastRun = _parseTime(reader);
                            resultText = "";
                            status = WorkStatus.NA;
                            syncEndFound = false;
                            // Walks forward from SyncStart to the next SyncEnd. If the file ends
                            // first, both loops stop with syncEndFound still false.
                            while (reader.Read())
                            {
                                if (reader.NodeType != XmlNodeType.Element) continue;
                                if ("SyncEnd" == reader.Name)
                                {
                                    syncEndFound = true;
                                    break;
                                }
                                // Error outranks Warning, so a Warning after an Error does not
                                // lower the status.
                                if ("Warning" == reader.Name && status != WorkStatus.Error) status = WorkStatus.Warning;
                                if ("Error" == reader.Name) status = WorkStatus.Error;
                            }
                        }
                    }

                    // A run with a SyncStart and no SyncEnd counts as aborted and is reported as
                    // an error. An empty log leaves lastRun and status null.
                    if (!syncEndFound && lastRun.HasValue)
                    {
                        resultText = "Synkroniseringen avbröts innan den kunde slutföras.";
                        status = WorkStatus.Error;
                    }
                    else
                    {
                        // Reached for a completed run, or when no SyncStart was seen. A completed
                        // run with no Warning or Error still has status NA here and becomes
                        // Success.
                        if (WorkStatus.Warning == status)
                            resultText = "Det kan eventuellt ha uppstått problem vid senaste synkroniseringen. Mer information finns i loggen.";
                        else if (WorkStatus.Error == status)
                            resultText = "Synkroniseringen resulterade i fel. Mer information finns i loggen.";
                        else if (syncEndFound)
                            status = WorkStatus.Success;
                    }
                }
            }
            catch (Exception)
            {
                // Any failure, including a log file that does not exist yet because the company
                // has never synced, shows up as Warning with this text instead of an empty status.
                resultText = "Det gick inte att hämta information om senaste synkroniseringen. Titta i loggen efter fel.";
                status = WorkStatus.Warning;
            }
        }

        /// <summary>
        /// The writer is flushed but not disposed, because disposing a StreamWriter closes the
        /// underlying stream. Position is reset to 0 so the XML reader starts at the beginning.
        /// </summary>
        private static Stream _generateStreamFromString(string s)
        {
            var stream = new MemoryStream();
            var writer = new StreamWriter(stream);
            writer.Write(s);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Returns null when the Time attribute is missing or cannot be parsed with the current
        /// culture. A run with no SyncEnd then also escapes the aborted-run check, which tests
        /// lastRun.
        /// </summary>
        private static DateTime? _parseTime(XmlReader xmlReader)
        {
            string timeString = xmlReader.GetAttribute("Time");
            DateTime time;
            if (DateTime.TryParse(timeString, out time))
            {
                return time;
            }
            return null;
        }

        /// <summary>
        /// Order matters: lock first, then load obvator.conf, then fill the list, because the list
        /// needs the loaded configuration.
        /// </summary>
        public void Initialize(IConfigurator configurator)
        {
            // Replaces the configurator passed to the constructor, and every later path and
            // repository lookup uses this one.
            _configurator = configurator;
            _lockEdisonPath(configurator.DatabasePath);
            _configuration = GetConfiguration();
            ReloadList();
            _view.InitializeComplete();

        }

        /// <summary>
        /// Stopping is a request. The running job is told to stop and is cleared by _runJob's
        /// finally block, while the worker only sees its flag at its next check.
        /// </summary>
        public void StopJob()
        {
            if (_runningJob != null) _runningJob.Stop();
            if (_worker != null)
            {
                _worker.Stop();
                _worker = null;
            }
            // Setting Idle also makes StartAllJobs return before its next company.
            _setCurrentAction(Action.Idle);
            _view.UpdateStatus();
        }

        /// <summary>
        /// Every state change refreshes the view's start buttons, so CurrentAction and the buttons
        /// stay in step.
        /// </summary>
        private void _setCurrentAction(Action action)
        {
            CurrentAction = action;
            _view.UpdateStartButtons();
        }

        /// <summary>
        /// Takes the Running_OneJob state only from Idle, and in finally resets only that state.
        /// When it is called from StartAllJobs, Running_AllJobs is therefore kept across companies.
        /// </summary>
        public void StartJob(Company company, bool update = true)
        {
            try
            {
                _view.StartingJob(company);
                if (CurrentAction == Action.Idle) _setCurrentAction(Action.Running_OneJob);
                IJob job = _getJobForCompany(company, false, update);
                // Any exception other than EdisonFatalException that _getJobForCompany throws
                // passes through this method to its caller.
                _runJob(company, job, _interactiveMode_TalkToTheUser);
            }
            catch (EdisonFatalException)
            {
                _view.HaltApplication();
            }
            finally
            {
                if (CurrentAction == Action.Running_OneJob) _setCurrentAction(Action.Idle);
            }
        }

        /// <summary>
        /// Unlike StartJob, sets its state unconditionally and always returns to Idle afterwards,
        /// and asks the configurator for a full-sync job.
        /// </summary>
        public void StartFullSynchronizeJob(Company company, bool update = true)
        {
            try
            {
                _setCurrentAction(Action.Running_OneJob_FullSync);
                IJob job = _getJobForCompany(company, true, update);
                _runJob(company, job, _interactiveMode_TalkToTheUser);
            }
            catch (EdisonFatalException)
            {
                _view.HaltApplication();
            }
            finally
            {
                _setCurrentAction(Action.Idle);
            }
        }

        /// <summary>
        /// Runs companies in obvator.conf order, one after another on the calling thread. Unlike
        /// the background loop, it does not skip paused companies.
        /// </summary>
        public void StartAllJobs()
        {
            try
            {
                _setCurrentAction(Action.Running_AllJobs);
                ICompanyRepository repository = _configurator.GetCompanyRepository();
                foreach (CompanyConfiguration companyConfiguration in _configuration.Companies)
                {
                    if (CurrentAction == Action.Idle) return; //stopped?
                    Company company = repository.Get(companyConfiguration.CompanyId);
                    StartJob(company);
                }
            }
            finally
            {
                _setCurrentAction(Action.Idle);
            }
        }

        /// <summary>
        /// Start only launches the thread and returns, so the catch here covers only thread
        /// start-up. Fatal errors inside the loop are handled by the worker itself. The state stays
        /// AutoSyncing until StopJob.
        /// </summary>
        public void StartAutoSync(bool update)
        {
            _setCurrentAction(Action.AutoSyncing);
            _worker = new BackgroundWorker(_configurator, _configuration, this);
            try
            {
                _worker.Start(_view, update);
            }
            catch (EdisonFatalException)
            {
                _view.HaltApplication();
            }
        }

        /// <summary>
        /// Follows the same steps as StartJob: same state rules, a job that is not a full sync, and
        /// interactive reporting.
        /// </summary>
        public void StartAddInvoiceJob(Company company, bool update = true)
        {
            try
            {
                _view.StartingJob(company);
                if (CurrentAction == Action.Idle) _setCurrentAction(Action.Running_OneJob);
                IJob job = _getJobForCompany(company, false, update);
                _runJob(company, job, _interactiveMode_TalkToTheUser);
            }
            catch (EdisonFatalException)
            {
                _view.HaltApplication();
            }
            finally
            {
                if (CurrentAction == Action.Running_OneJob) _setCurrentAction(Action.Idle);
            }
        }

        public bool IsAJobStarted()
        {
            return _runningJob != null || _worker != null;
        }

        /// <summary>
        /// Removes the company and writes obvator.conf at once to the configurator's path.
        /// </summary>
        public void RemoveJobFromObvatorConf(Company company)
        {
            _configuration.Remove(company);
            Configuration.SaveToDisk(_obvatorConfPath, _configuration);
        }

        public string GetLogFilePath(Company company)
        {
            return JobLog.GetLogFilePathAndFilename(company.Id, _configurator.DatabasePath);
        }

        /// <summary>
        /// Opens the company's log in LogReader.exe, quoting the path so spaces survive. Does
        /// nothing when the log file does not exist.
        /// </summary>
        public void ShowLog(Company company)
        {
            string logfilepath = GetLogFilePath(company);

            if (File.Exists(logfilepath))
            {
                var startInfo = new ProcessStartInfo()
                {
                    Arguments = "\"" + logfilepath + "\"",
                    FileName = "LogReader.exe"
                };
                Process.Start(startInfo);
            }
        }

        /// <summary>
        /// Virtual, so a subclass can supply the configuration without reading obvator.conf from
        /// disk.
        /// </summary>
        protected virtual Configuration GetConfiguration()
        {
            return Configuration.LoadFromDisk(_obvatorConfPath);
        }

        /// <summary>
        /// Finds the company by id in obvator.conf. A company that is not configured raises
        /// ApplicationException, which the Start methods do not catch.
        /// </summary>
        private IJob _getJobForCompany(Company company, bool fullSynchronize, bool update)
        {
            foreach (CompanyConfiguration configuration in _configuration.Companies)
            {
                if (configuration.CompanyId != company.Id) continue;
                IJob job = _configurator.GetJob(company, configuration, fullSynchronize, update);
                // The configured fiscal year is passed as it is, even when null, without the
                // active-year fallback that ReloadList uses.
                job.FiscalYear = configuration.FiscalYear;
                return job;
            }
            throw new ApplicationException("Det finns ingen OBVATOR konfiguration för det företaget. Skapa ett med OBVATOR.EXE, och försök igen.");
        }

        /// <summary>
        /// Returns false on the third successive error, on muting, on damaged invoices or on a
        /// non-fatal exception, and true otherwise. Trace for an unmuted company that keeps
        /// failing: count 1 and 2 are reported and return true; count 3 is reported and returns
        /// false; count 4 mutes it. After that its failures are no longer counted until a clean or
        /// damaged-invoice run resets the count and the mute.
        /// </summary>
        private bool _runJob(Company company, IJob job, bool showErrorReportMessageBox)
        {
            _runningJob = job;
            _view.JobStarted(company);
            try
            {
                // The start marker is written before any work, and the end marker in finally, so
                // the end is written whatever the outcome.
                job.WriteSyncStartToLog(company.Name);
                _view.SetNumberOfSteps(company, job.NumberOfSteps);
                // Registers the presenter so the job's progress flows through Step to the view.
                job.SetStepListener(this);
                IJobResult result = job.Start();
                if (result.HasErrors)
                {
                    // Only unmuted companies count errors. Each failed run increases the count and
                    // saves obvator.conf.
                    if (GetCompanyIsMuted(company) == false)
                    {
                        int successiveErrorCount = GetSuccessiveErrorCount(company) + 1;
                        SetSuccessiveErrorCount(company, successiveErrorCount);

                        if (successiveErrorCount == 3)
                        {
                            _view.ReportResult(company, result, showErrorReportMessageBox);
                            return false;
                        }

                        if (successiveErrorCount > 3 && GetCompanyIsMuted(company) == false)
                        {
                            SetCompanyIsMuted(company, true);
                            job.Log.Info("Upprepade fel vid synkning");
                            job.Log.Info("Se separata loggposter för de fel som inträffat.");
                            job.Log.Info("Felrapporteringen via mail har tystats tills vidare.");
                            _view.ReportResult(company, result, showErrorReportMessageBox);
                            return false;
                        }
                    }
                    _view.ReportResult(company, result, showErrorReportMessageBox);
                    return true;
                }
                else if (result.HasDamagedInvoices)
                {
                    _upphavMuting(company);
                    _view.ReportResult(company, result, showErrorReportMessageBox);
                    return false;
                }
                else
                {
                    _upphavMuting(company);
                    _view.ReportResult(company, result, showErrorReportMessageBox);
                    return true;
                }
            }
            catch (EdisonFatalException exception)
            {
                job.Log.Error("EdisonFatalException i MainPresenter.RunJob().");
                _view.JobFailed(company, exception.Message, showErrorReportMessageBox);
                // Passed on, so the caller halts the program.
                throw;
            }
            catch (Exception exception)
            {
                job.Log.Error("Exception i MainPresenter.RunJob().");
                _view.JobFailed(company, exception.Message, showErrorReportMessageBox);
                return false;
            }
            finally
            {
                job.WriteSyncEndToLog();
                JitStats.Report();
                // Cleared in finally so IsAJobStarted reports false after every outcome, including
                // a rethrown fatal exception.
                _runningJob = null;
                _view.JobStopped(company);
            }
        }



        /// <summary>
        /// Resets the successive-error count to 0 and clears the mute. Each setter saves
        /// obvator.conf separately, so a reset writes the file twice.
        /// </summary>
        private void _upphavMuting(Company company)
        {
            // Saves only when something changes, so clean runs do not rewrite obvator.conf each time.
            if (GetSuccessiveErrorCount(company) > 0 || GetCompanyIsMuted(company) != false)
            {
                SetSuccessiveErrorCount(company, 0);
                SetCompanyIsMuted(company, false);
            }
        }

        /// <summary>
        /// Supplies the year shown for companies that have no fiscal year in obvator.conf.
        /// </summary>
        private FiscalYear _getFirstFiscalYear(Company company)
        {
            ActiveYearPicker picker = _configurator.GetActiveYearPicker(company);
            return picker.GetActiveYear();
        }

        public bool IsCompanyPaused(Company company)
        {
            // The configuration indexer is used directly, so a company missing from obvator.conf
            // causes the indexer to fail.
            CompanyConfiguration theCompanyConfigured = _configuration[company.Id];
            return theCompanyConfigured.Paused;
        }

        /// <summary>
        /// Every setter here saves the whole configuration and refreshes the view's pause display,
        /// including the mute and error-count setters.
        /// </summary>
        public void SetCompanyIsPaused(Company company, bool paused)
        {
            CompanyConfiguration theCompanyConfigured = _configuration[company.Id];
            theCompanyConfigured.Paused = paused;
            Configuration.SaveToDisk(ObvatorSettings.EdisonPath + "\\obvator.conf", _configuration);
            _view.UpdatePauseStatus(company);
        }

        public void SetCompanyIsMuted(Company company, bool muted)
        {
            CompanyConfiguration theCompanyConfigured = _configuration[company.Id];
            theCompanyConfigured.Muted = muted;
            Configuration.SaveToDisk(ObvatorSettings.EdisonPath + "\\obvator.conf", _configuration);
            _view.UpdatePauseStatus(company);
        }

        public bool GetCompanyIsMuted(Company company)
        {
            CompanyConfiguration theCompanyConfigured = _configuration[company.Id];
            return theCompanyConfigured.Muted;
        }

        public void SetSuccessiveErrorCount(Company company, int count)
        {
            CompanyConfiguration theCompanyConfigured = _configuration[company.Id];
            theCompanyConfigured.SuccessiveErrorCount = count;
            Configuration.SaveToDisk(ObvatorSettings.EdisonPath + "\\obvator.conf", _configuration);
            _view.UpdatePauseStatus(company);
        }

        public int GetSuccessiveErrorCount(Company company)
        {
            CompanyConfiguration theCompanyConfigured = _configuration[company.Id];
            return theCompanyConfigured.SuccessiveErrorCount;
        }

        /// <summary>
        /// Runs the automatic sync loop on its own thread, using the configuration and configurator
        /// it was given and the presenter's _runJob for each company.
        /// </summary>
        private class BackgroundWorker
        {
            private readonly Configuration _configuration;
            private readonly IConfigurator _configurator;
            private readonly MainPresenter _presenter;
            /// <summary>
            /// Set by Stop and read before each company, after each pass, and after each job in
            /// _runJobForCompany.
            /// </summary>
            private bool _stop;
            public BackgroundWorker(IConfigurator configurator, Configuration configuration, MainPresenter presenter)
            {
                _configurator = configurator;
                _configuration = configuration;
                _presenter = presenter;
            }

            public void Start(IMainView a_view, bool update)
            {
                // Marked as a background thread, so it does not keep the process alive once all
                // foreground threads have ended.
                var thread = new System.Threading.Thread(() =>
                    _backgroundThreadStartAllJobs(a_view, update)
                ) {IsBackground = true};

                thread.Start();
            }

            public void Stop()
            {
                _stop = true;
            }

            private IJob _createJobForCompany(Company company, CompanyConfiguration configuration, bool update)
            {
                IJob job = _configurator.GetJob(company, configuration, false, update);
                job.FiscalYear = configuration.FiscalYear;

                return job;
            }

            /// <summary>
            /// Returns false when a stop has been requested, even if the job itself succeeded.
            /// </summary>
            private bool _runJobForCompany(IJob job, Company company)
            {
                return _presenter._runJob(company, job, _silentMode_DontInteractWithUser) && !_stop;
                 
            }

            /// <summary>
            /// Each pass runs every unpaused company, mails its result, frees memory and then
            /// sleeps. Outside the active hours a pass only sleeps, so a stop is noticed at the
            /// next pass inside those hours.
            /// </summary>
            private void _backgroundThreadStartAllJobs(IMainView a_view, bool update = true)
            {
                try
                {
                    while (true)
                    {
                        // Reads as !NightDisable || (hour < 18 && hour >= 7), so with NightDisable
                        // set, passes run from 07:00 to 17:59. For example, 06:30 gives hour 6 and
                        // is skipped, 17:59 runs, and 18:00 is skipped.
                        if (!ObvatorSettings.NightDisable || DateTime.Now.Hour < 18 && DateTime.Now.Hour >= 7)
                        {
                            bool someCompanyIsNotMuted = false;
                            ICompanyRepository companyRepository = _configurator.GetCompanyRepository();
                        
                            foreach (CompanyConfiguration companyConfiguration in _configuration.Companies)
                            {
                                // The pause check comes first, so a paused company never triggers
                                // the stop check.
                                if (companyConfiguration.Paused) continue;
                                if (_stop) break;

                                Company company = companyRepository.Get(companyConfiguration.CompanyId);
                                
                                
                                IJob job = _createJobForCompany(company, companyConfiguration, update);

                                // The mail decisions below read job.JobResult, not the return
                                // value.
                                _runJobForCompany(job, company);

                                // An empty result sends no mail at all.
                                if (!job.JobResult.IsEmpty)
                                {
                                    // Send notification if condition is met!
                                    
                                    var configuration = new SmtpConfiguration(ObvatorSettings.ListErrorReportMailAddresses, ObvatorSettings.SMTPSender, ObvatorSettings.SMTPServer, ObvatorSettings.SMTPUsername, ObvatorSettings.SMTPPassword, ObvatorSettings.UseSSL);
                                    // Built for each company from the current ObvatorSettings
                                    // values.
                                    var mailSender = new SmtpEmailSender(configuration);
                                    
                                    // Errors, damaged invoices or warnings send a problem mail,
                                    // with the last argument true; a clean result sends a success
                                    // mail only when SuccessMail is set. Both mails carry the
                                    // short and full result text and the last log entry as HTML.
                                    if (job.JobResult.HasErrors || job.JobResult.HasDamagedInvoices || job.JobResult.HasWarnings)
                                    { 
                                        // A muted company's error mail stays silenced.
                                        if (!companyConfiguration.Muted)
                                            mailSender.SendMessage(job.JobResult.ToShortString(), job.JobResult.ToString(), _getLastLogEntry(company), true);
                                    }
                                    else if (ObvatorSettings.SuccessMail)
                                    { 
                                        mailSender.SendMessage(job.JobResult.ToShortString(), job.JobResult.ToString(), _getLastLogEntry(company), false);
                                    }
                                    
                                    if (!companyConfiguration.Muted) someCompanyIsNotMuted = true;
                                }
                            }
                        
                            _cleanUpMemory(); //aggresivt, men undviker att edison låser sig med plötsligt minnesökning om OBVATOR körs lång tid...

                            if (_stop) return;
                        }
                        // SyncInterval is in minutes, so with 15 the thread sleeps 15 × 60000 =
                        // 900000 ms. The sleep also follows passes skipped for the hours, so the
                        // time check repeats every interval.
                        System.Threading.Thread.Sleep(ObvatorSettings.SyncInterval * 60000);
                    }

                }
                catch (EdisonFatalException exception)
                {
                    // _runJob already catches non-fatal job exceptions, so these handlers see
                    // failures outside it, such as company lookup or mail sending. Either one ends
                    // the loop and halts the application.
                    LogManager.GetLogger("OBVATOR").InfoFormat("Systemet stoppas på grund av ett fatalt fel:\n{0}", exception.Message);
                    a_view.HaltApplication();
                }
                catch (Exception exception)
                {
                    LogManager.GetLogger("OBVATOR").InfoFormat("Systemet stoppas på grund av ett oväntat fel (unhandled exception):\n{0}", exception.Message);
                    a_view.HaltApplication();
                }
            }

            private string _getLastLogEntry(Company company)
            {
                LogInfo logInfo = LogInfoParser.ParseLogFile(JobLog.GetLogFilePathAndFilename(company.Id, _configurator.DatabasePath));
                // Takes the last parsed run, at index Count - 1, and returns its posts as HTML for
                // the mail body.
                var lastSyncRun = logInfo[logInfo.Count - 1];
                var lastLogEntry = lastSyncRun.Posts;
                return lastLogEntry.ToHtml();
            }

            private void _cleanUpMemory()
            {
                _configurator.GetCompanyRepository();
                // Forces a collection of all generations, up to generation 2, once per pass.
                GC.Collect(2);
            }
        }

    }
}
