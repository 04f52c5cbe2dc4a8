/*
 * Main window of a job-synchronisation tool. It shows one row per company job, with a status icon,
 * a pause check box, the last run time and the last result, and a toolbar to add, edit, delete,
 * run, force-run, run all or auto-sync jobs. It is the IMainView for MainPresenter: start clicks
 * run presenter calls on thread-pool threads through delegate BeginInvoke, and the presenter
 * reports back through the public view methods, most of which marshal onto the window's thread
 * with Invoke before touching controls. Rows live in _configurations, the list bound to
 * objectListView1, and are looked up by ordinal company ID. Window geometry round-trips through a
 * settings string between close and the next start.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrightIdeasSoftware;
using Edison.Model;
using IndependentUtilsCS;
using OBVATOR.Core;
using OBVATOR.GUI.Properties;
using log4net;
using log4net.Appender;
using log4net.Repository.Hierarchy;


namespace OBVATOR.GUI {
    public partial class MainDialog : Form, IMainView {
        /// <summary>
        /// Created once in the constructor and used by every handler to start or stop work and to
        /// read CurrentAction, which drives the start/stop buttons.
        /// </summary>
        private readonly MainPresenter _presenter;

        /// <summary>
        /// ProgressAppender is attached to the "OBVATOR" logger so that logged messages reach the
        /// status label. The presenter is created after InitializeComponent because its callbacks
        /// touch the controls.
        /// </summary>
        public MainDialog() {
            InitializeComponent();
            // Sets a DWORD of 1 under the current user's registry hive on every start, before any
            // settings or presenter work happens.
            Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\SOFTWARE\Renviria\Edison", "DoDbVerTest", 1,
                Microsoft.Win32.RegistryValueKind.DWord);
            // Restores the position and size saved by MainDialog_FormClosing; an empty string
            // leaves the designer defaults in place.
            GeometryFromString(Settings.Default.WindowGeometry, this);
            var logger = LogManager.GetLogger("OBVATOR");
            var log = (Logger)logger.Logger;
            // Every event logged through the "OBVATOR" logger now also reaches this window, whose
            // UpdateProgress writes the message into the status label.
            log.AddAppender(new ProgressAppender(this));
            _presenter = new MainPresenter(this, new Configurator(ObvatorSettings.EdisonPath), logger);
            SetupObjectListView();
        }


        /// <summary>
        /// Expects the format written by GeometryToString, "X|Y|Width|Height|WindowState", so at
        /// least five parts. The position and size parts must parse as integers whenever the state
        /// is Normal.
        /// </summary>
        public static void GeometryFromString(string thisWindowGeometry, Form formIn) {
            if (string.IsNullOrEmpty(thisWindowGeometry)) {
                return;
            }

            var parts = thisWindowGeometry.Split('|');
            var windowState = parts[4];
            // Any state other than Normal skips the saved position and size. Maximized still opens
            // maximized, and Minimized or any other text leaves the defaults.
            if (windowState != "Normal") {
                if (windowState == "Maximized") {
                    // Gives a fixed, manually placed position of (100,100) before the form is
                    // maximized, so the form has a known position when it is restored.
                    formIn.Location = new Point(100, 100);
                    formIn.StartPosition = FormStartPosition.Manual;
                    formIn.WindowState = FormWindowState.Maximized;
                }

                return;
            }

            var location = new Point(int.Parse(parts[0]), int.Parse(parts[1]));
            var size = new Size(int.Parse(parts[2]), int.Parse(parts[3]));
            // Example: "1500|100|800|600|Normal" on a 1920x1040 working area gives 1500+800 = 2300
            // > 1920, so the location does not fit while the size does. Only the size is applied,
            // and the start position stays at its default.
            var locationFits = LocationFitsScreen(location, size);
            var sizeFits = SizeFitsScreen(size);
            if (locationFits && sizeFits) {
                formIn.Location = location;
                formIn.Size = size;
                formIn.StartPosition = FormStartPosition.Manual;
                formIn.WindowState = FormWindowState.Normal;
            }
            else {
                // When the size is larger than the working area, nothing is applied at all, not
                // even the position.
                if (!sizeFits) {
                    return;
                }

                formIn.Size = size;
            }
        }

        /// <summary>
        /// Checks only against the primary screen's working-area width and height, measured from
        /// (0,0). A negative coordinate or an edge past the right or bottom fails. A window exactly
        /// touching the bottom edge still fits because the test uses &lt;=.
        /// </summary>
        private static bool LocationFitsScreen(Point loc, Size size) {
            bool fits;
            if (loc.X < 0 || loc.Y < 0) {
                fits = false;
            }
            else if (loc.X + size.Width > Screen.PrimaryScreen.WorkingArea.Width) {
                fits = false;
            }
            else {
                fits = loc.Y + size.Height <= Screen.PrimaryScreen.WorkingArea.Height;
            }

            return fits;
        }

        /// <summary>
        /// The size fits when both dimensions are at most the primary working area; height is
        /// tested first.
        /// </summary>
        private static bool SizeFitsScreen(Size size) {
            if (size.Height <= Screen.PrimaryScreen.WorkingArea.Height) {
                return size.Width <= Screen.PrimaryScreen.WorkingArea.Width;
            }

            return false;
        }

        /// <summary>
        /// Saving here means the geometry string reflects the window just before it closes, in
        /// whatever state it is in.
        /// </summary>
        private void MainDialog_FormClosing(object sender, FormClosingEventArgs e) {
            Settings.Default.WindowGeometry = GeometryToString(this);
            Settings.Default.Save();
        }

        /// <summary>
        /// Example: a normal window at (10,20), sized 800x600, gives "10|20|800|600|Normal". The
        /// last part is the FormWindowState name that GeometryFromString compares against.
        /// </summary>
        public static string GeometryToString(Form mainForm) {
            return mainForm.Location.X + "|" + mainForm.Location.Y + "|" + mainForm.Size.Width + "|" +
                   mainForm.Size.Height + "|" + mainForm.WindowState;
        }

        /// <summary>
        /// Read through Invoke so background job threads can ask for the selection safely. Each
        /// read builds a new Company from the row's ID and Foretag, and returns null when nothing
        /// is selected.
        /// </summary>
        private Company SelectedCompany {
            get {
                return (Company)Invoke(new Func<Company>(() => {
                    var item = objectListView1.SelectedItem;
                    if (item == null) {
                        return null;
                    }

                    var configuration = item.RowObject as Configuration;
                    return configuration == null ? null : new Company(configuration.ID, configuration.Foretag);
                }));
            }
        }

        private Configuration GetConfigurationFromCompany(Company company) {
            // Matches on an ordinal ID comparison and takes the first hit, so a duplicate ID
            // always resolves to the earlier row.
            var configuration = _configurations.Where(c => 0 == string.CompareOrdinal(company.Id, c.ID)).FirstOrDefault();
            // Callers rely on this throwing rather than returning null. A company the presenter
            // knows about but the list no longer holds stops the calling operation here.
            if (configuration == null) {
                throw new Exception(string.Format("MainDialog::GetConfigurationFromCompany({0}) - Company isn't present in the list.",
                    company.Id));
            }

            return configuration;
        }

        /// <summary>
        /// Called by the presenter once per company while it loads the list. The row is added on
        /// the window's thread, then the last-run text and button states are filled in.
        /// </summary>
        public void AddCompany(Company company, DateTime firstActiveYear, DateTime? lastRun, string lastResult,
            WorkStatus? status) {
            Invoke(new Action(() => {
                // LastRun starts empty and is written by SetCompanyLastRun below. A new row keeps
                // the Success icon from the Configuration constructor unless a status is passed.
                _configurations.Add(new Configuration {
                    ID = company.Id,
                    Foretag = company.Name,
                    AktivtAr = firstActiveYear.ToShortDateString(),
                    LastRun = "",
                    Resultat = lastResult
                });

                // The whole list is handed to the view again after each add, so the list always
                // matches _configurations.
                objectListView1.SetObjects(_configurations);
                // status.Value is read inside SetStatusImage, so a null status must not reach it;
                // rows with no stored status keep their default icon.
                if (status.HasValue) {
                    SetStatusImage(company, status);
                }

                // Fills the Autosynk text and the check box from the presenter's pause state for
                // this company.
                UpdatePauseStatus(company);
            }));

            SetCompanyLastRun(company, lastRun);
            UppdateButtonStatus();
        }

        /// <summary>
        /// With report true, the message goes to the result column and also into a blocking error
        /// box. Otherwise it only lands in the result column. Either way the row shows the Error
        /// icon.
        /// </summary>
        public void JobFailed(Company company, string message, bool report) {
            Invoke(new Action(() => {
                SetStatusImage(company, WorkStatus.Error);
                if (report) {
                    DisplayErrorMessage(company, message);
                }
                else {
                    SetCompanyResult(company, message);
                }
            }));
        }

        /// <summary>
        /// Stamps the current local time as the last run, whether the job finished or was stopped,
        /// and hides the progress bar.
        /// </summary>
        public void JobStopped(Company company) {
            Invoke(new Action(() => {
                progressStatusLabel.Text = "";
                EnableProgressBar(false);
            }));
            SetCompanyLastRun(company, DateTime.Now);
            UppdateButtonStatus();
        }

        /// <summary>
        /// IMainView member with no work in this view; start-up of a row is handled in JobStarted.
        /// </summary>
        public void StartingJob(Company company) {
        }

        /// <summary>
        /// Clears the previous result and last-run text, then switches the icon to "Syncing". That
        /// key is set directly because SetStatusImage only accepts Success, Warning and Error.
        /// </summary>
        public void JobStarted(Company company) {
            Invoke(new Action(() => {
                SetCompanyResult(company, "");
                SetCompanyLastRun(company, null);
                var config = GetConfigurationFromCompany(company);
                config.StatusImageKey = "Syncing";
                objectListView1.RefreshObject(config);
                // Showing a hidden bar resets it to zero, so each job's progress starts empty.
                EnableProgressBar(true);
            }));
            UppdateButtonStatus();
        }

        public void ClearCompanies() {
            Invoke(new Action(() => {
                _configurations.Clear();
                objectListView1.SetObjects(_configurations);
                UppdateButtonStatus();
            }));
        }

        /// <summary>
        /// With the bar's Step of 1, each PerformStep call moves it by one. For example, 40 steps
        /// need 40 calls to fill it.
        /// </summary>
        public void SetNumberOfSteps(Company company, int numberOfSteps) {
            Invoke(new Action(() => {
                progressBar.Maximum = numberOfSteps;
                progressBar.Value = 0;
            }));
        }

        /// <summary>
        /// The message is not shown here; status text reaches the label through the log appender
        /// instead.
        /// </summary>
        public void PerformStep(Company company, string message) {
            Invoke(new Action(() => {
                progressBar.PerformStep();
            }));
        }

        public void WarnUser(string message) {
            MessageBox.Show(message, "Fel", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        public void HaltApplication() {
            Application.Exit();
        }

        /// <summary>
        /// The icon and row status share one precedence: damaged invoices or errors give Error,
        /// then warnings give Warning, and only a clean result gives Success.
        /// </summary>
        public void ReportResult(Company company, IJobResult result, bool showErrorReportMessageBox) {
            MessageBoxIcon icon;
            if (result.HasDamagedInvoices || result.HasErrors) {
                icon = MessageBoxIcon.Hand;
                SetStatusImage(company, WorkStatus.Error);
            }
            else if (result.HasWarnings) {
                icon = MessageBoxIcon.Exclamation;
                SetStatusImage(company, WorkStatus.Warning);
            }
            else {
                icon = MessageBoxIcon.Asterisk;
                SetStatusImage(company, WorkStatus.Success);
            }

            // Fills the bar completely at the end, even if fewer steps were performed than
            // announced.
            Invoke(new Action(() => { progressBar.Value = progressBar.Maximum; }));
            // The detailed box appears only when the result has changes and the caller asked for
            // it. The short form always goes to the result column.
            if (result.HasChanges && showErrorReportMessageBox) {
                // Shown on the window's thread: under Mono, closing a box that the job's thread shows
                // can hang that thread.
                Invoke(new Action(() => MessageBox.Show(result.ToString(), "Resultat av synkroniseringen", MessageBoxButtons.OK, icon)));
            }

            SetCompanyResult(company, result.ToShortString());
        }

        public void UpdateStatus() {
            Invoke(new Action(UpdateStatus_Internal));
        }

        /// <summary>
        /// The check box column is bound to IsActive through CheckedAspectName, so a paused company
        /// shows "Pausad" and an unchecked box.
        /// </summary>
        public void UpdatePauseStatus(Company company) {
            var config = GetConfigurationFromCompany(company);
            var isPaused = _presenter.IsCompanyPaused(company);
            config.PausePlay = isPaused ? "Pausad" : "Aktiv";
            config.IsActive = !isPaused;
            objectListView1.RefreshObject(config);
        }

        public void InitializeComplete() {
            // Called once the presenter has added all rows, so the list opens ordered by company
            // ID.
            objectListView1.Sort(columnForetagId, SortOrder.Ascending);
        }

        /// <summary>
        /// Each of the four sync buttons doubles as a stop button. It is enabled and shows the
        /// "Stoppa" image while its own action runs, or it is enabled when idle. Synka and Tvinga
        /// need a selection; Synka alla and Autosynka need at least one row. Because &amp;&amp;
        /// binds tighter than ||, a running action disables every button but its own. For example,
        /// during Running_AllJobs only Synka alla stays enabled.
        /// </summary>
        public void UpdateStartButtons() {
            Invoke(new Action(() => {
                var isIdle = _presenter.CurrentAction == MainPresenter.Action.Idle;
                var hasSelection = SelectedCompany != null;
                toolStripButton_Synka.Enabled = _presenter.CurrentAction == MainPresenter.Action.Running_OneJob || isIdle && hasSelection;
                toolStripButton_Synka.Image = _presenter.CurrentAction == MainPresenter.Action.Running_OneJob
                    ? SyncButtonImages.Images["Stoppa"]
                    : SyncButtonImages.Images["Synka"];
                toolStripButton_Tvinga.Enabled = _presenter.CurrentAction == MainPresenter.Action.Running_OneJob_FullSync || isIdle && hasSelection;
                toolStripButton_Tvinga.Image = _presenter.CurrentAction == MainPresenter.Action.Running_OneJob_FullSync
                    ? SyncButtonImages.Images["Stoppa"]
                    : SyncButtonImages.Images["Tvinga"];
                toolStripButton_SynkaAll.Enabled = _presenter.CurrentAction == MainPresenter.Action.Running_AllJobs || isIdle && _configurations.Count > 0;
                toolStripButton_SynkaAll.Image = _presenter.CurrentAction == MainPresenter.Action.Running_AllJobs
                    ? SyncButtonImages.Images["Stoppa"]
                    : SyncButtonImages.Images["SynkaAlla"];
                toolStripButton_AutoSync.Enabled = _presenter.CurrentAction == MainPresenter.Action.AutoSyncing || isIdle && _configurations.Count > 0;
                toolStripButton_AutoSync.Image = _presenter.CurrentAction == MainPresenter.Action.AutoSyncing
                    ? SyncButtonImages.Images["Stoppa"]
                    : SyncButtonImages.Images["Autosynka"];
            }));
        }

        /// <summary>
        /// When idle, starts a normal sync of the selected company on a thread-pool thread, with
        /// EndInvoke as the completion callback, so the window stays responsive. Any other state
        /// stops the current job.
        /// </summary>
        private void toolStripButton_Synka_Click(object sender, EventArgs e) {
            if (_presenter.CurrentAction == MainPresenter.Action.Idle) {
                Action action = () => _presenter.StartJob(SelectedCompany, true);
                action.BeginInvoke(action.EndInvoke, null);
            }
            else {
                StopCurrentJob();
            }
        }

        /// <summary>
        /// Starts from an empty list. Without a configured path the settings dialog is shown first,
        /// and if the path is still empty afterwards the application exits instead of loading.
        /// </summary>
        private void OnLoad(object sender, EventArgs e) {
            _configurations.Clear();
            objectListView1.SetObjects(_configurations);
            if (string.IsNullOrEmpty(ObvatorSettings.EdisonPath)) {
                ShowSettingsDialog();
                if (string.IsNullOrEmpty(ObvatorSettings.EdisonPath)) {
                    Application.Exit();
                    return;
                }
            }

            ReloadCompanyList();
        }

        /// <summary>
        /// The settings, new and support buttons stay disabled until loading finishes, when
        /// UppdateButtonStatus enables them again according to job state.
        /// </summary>
        private void ReloadCompanyList() {
            progressStatusLabel.Text = "Laddar data från Edison";
            toolStripButton_Installningar.Enabled = false;
            toolStripButton_Nytt.Enabled = false;
            toolStripButton_Support.Enabled = false;
            Action action = () => {
                try {
                    // Runs on a thread-pool thread. The presenter fills the list through
                    // AddCompany, which marshals each row back to the window's thread.
                    _presenter.Initialize(new Configurator(ObvatorSettings.EdisonPath));
                }
                catch (Exception ex) {
                    // A failed load is treated as fatal: the message is shown and the whole
                    // process ends with exit code 1.
                    MessageBox.Show(ex.Message, "Kritiskt fel", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Environment.Exit(1);
                }

                Invoke(new Action(() => {
                    // Selecting the first row gives the start buttons a selection right after
                    // loading.
                    if (_configurations.Count > 0) {
                        objectListView1.SelectedIndex = 0;
                    }

                    progressStatusLabel.Text = "Redo";
                    UppdateButtonStatus();
                }));
            };
            action.BeginInvoke(action.EndInvoke, null);
        }

        /// <summary>
        /// Called by the log appender, which may run on any thread. BeginInvoke queues the label
        /// update without making the logging thread wait for the window.
        /// </summary>
        public void UpdateProgress(object messageObject) {
            BeginInvoke(new Action(() => { progressStatusLabel.Text = messageObject.ToString(); }));
        }

        /// <summary>
        /// Only Success, Warning and Error map to ListIcons keys. Any other status value, including
        /// Syncing, throws ArgumentOutOfRangeException.
        /// </summary>
        private void SetStatusImage(Company company, WorkStatus? status) {
            var config = GetConfigurationFromCompany(company);
            switch (status.Value) {
                case WorkStatus.Success:
                    config.StatusImageKey = "Success";
                    break;
                case WorkStatus.Warning:
                    config.StatusImageKey = "Warning";
                    break;
                case WorkStatus.Error:
                    config.StatusImageKey = "Error";
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(status));
            }

            objectListView1.RefreshObject(config);
        }

        /// <summary>
        /// The result column is updated before the blocking box, so the row already shows the error
        /// while the box is open.
        /// </summary>
        private void DisplayErrorMessage(Company company, string message) {
            SetCompanyResult(company, message);
            MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        private void SetCompanyResult(Company company, string message) {
            var config = GetConfigurationFromCompany(company);
            config.Resultat = message;
            objectListView1.RefreshObject(config);
        }

        private void SetCompanyLastRun(Company company, DateTime? lastRun) {
            // Formats as year-month-day hour:minute, for example "2024-03-05 14:07"; null clears
            // the column.
            var lastRunText = lastRun.HasValue ? lastRun.Value.ToString("yyyy-MM-dd HH:mm") : "";
            var config = GetConfigurationFromCompany(company);
            config.LastRun = lastRunText;
            objectListView1.RefreshObject(config);
        }

        /// <summary>
        /// Same work as UpdateStatus, used from inside the view.
        /// </summary>
        private void UppdateButtonStatus() {
            Invoke(new Action(UpdateStatus_Internal));
        }

        /// <summary>
        /// Settings, Support and Nytt are enabled only while no job is started. Row-specific
        /// buttons also need a selection, except Logg, which only needs a selection.
        /// </summary>
        private void UpdateStatus_Internal() {
            var isAJobStarted = _presenter.IsAJobStarted();
            UpdateStartButtons();
            toolStripButton_Installningar.Enabled = !isAJobStarted;
            toolStripButton_Support.Enabled = !isAJobStarted;
            toolStripButton_Nytt.Enabled = !isAJobStarted;
            // The two test buttons are hidden by the designer and become visible only when a
            // debugger is attached.
            if (Debugger.IsAttached) {
                toolStripButton_Test.Visible = true;
                toolStripButton_TestAutosynk.Visible = true;
            }

            if (SelectedCompany == null) {
                toolStripButton_Andra.Enabled = false;
                toolStripButton_Tabort.Enabled = false;
                toolStripButton_Test.Enabled = false;
                toolStripButton_Logg.Enabled = false;
            }
            else {
                toolStripButton_Andra.Enabled = !isAJobStarted;
                toolStripButton_Tabort.Enabled = !isAJobStarted;
                toolStripButton_Test.Enabled = !isAJobStarted;
                // Only this branch sets TestAutosynk, so it keeps its previous enabled state when
                // the selection is cleared.
                toolStripButton_TestAutosynk.Enabled = !isAJobStarted;
                toolStripButton_Logg.Enabled = true;
            }
        }

        /// <summary>
        /// Value is reset only on the hidden-to-shown change, so calling this again while the bar
        /// is visible does not lose progress.
        /// </summary>
        private void EnableProgressBar(bool enabled) {
            Invoke(new Action(() => {
                if (!progressBar.Visible && enabled) {
                    progressBar.Value = 0;
                }

                progressBar.Visible = enabled;
            }));
        }

        /// <summary>
        /// When idle, runs every job on a thread-pool thread; otherwise stops whatever is running.
        /// </summary>
        private void toolStripButton_SynkaAll_Click(object sender, EventArgs e) {
            if (_presenter.CurrentAction == MainPresenter.Action.Idle) {
                Action action = () => _presenter.StartAllJobs();
                action.BeginInvoke(action.EndInvoke, null);
            }
            else {
                StopCurrentJob();
            }
        }

        /// <summary>
        /// Passing true starts the real auto-sync loop; the debug-only TestAutosynk button passes
        /// false.
        /// </summary>
        private void toolStripButton_Autosync_Click(object sender, EventArgs e) {
            if (_presenter.CurrentAction == MainPresenter.Action.Idle) {
                Action action = () => _presenter.StartAutoSync(true);
                action.BeginInvoke(action.EndInvoke, null);
            }
            else {
                StopCurrentJob();
            }
        }

        /// <summary>
        /// StopJob also runs on a thread-pool thread, so a stop that waits for the job cannot
        /// freeze the window.
        /// </summary>
        private void StopCurrentJob() {
            Action action = () => _presenter.StopJob();
            action.BeginInvoke(action.EndInvoke, null);
        }

        /// <summary>
        /// The list is reloaded after the dialog closes, whatever the result, so a changed path or
        /// settings take effect at once.
        /// </summary>
        private void toolStripButton_Installningar_Click(object sender, EventArgs e) {
            ShowSettingsDialog();
            ReloadCompanyList();
        }

        private void ShowSettingsDialog() {
            using (var settingsDialog = new SettingsDialog()) {
                settingsDialog.ShowDialog(this);
            }
        }

        /// <summary>
        /// The selection is captured before the dialog opens and reselected afterwards, because
        /// ReloadList rebuilds the rows. Double-clicking a row also comes here.
        /// </summary>
        private void toolStripButton_Andra_Click(object sender, EventArgs e) {
            var current = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            var selectedCompany = SelectedCompany;
            using (var jobSettings = new JobSettings(_presenter.Configuration)) {
                jobSettings.Company = selectedCompany;
                if (jobSettings.ShowDialog() == DialogResult.OK) {
                    _presenter.ReloadList();
                }
            }

            // Throws through GetConfigurationFromCompany if the edited company is no longer in the
            // reloaded list.
            Focus(selectedCompany);
            Cursor.Current = current;
        }

        private void Focus(Company company) {
            objectListView1.SelectObject(GetConfigurationFromCompany(company));
        }

        /// <summary>
        /// Removal happens only after a Yes answer, and the list is reloaded so the removed row
        /// disappears.
        /// </summary>
        private void toolStripButton_Tabort_Click(object sender, EventArgs e) {
            if (MessageBox.Show("Vill du ta bort jobbet?",
                    "OBVATOR", MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                DialogResult.Yes) {
                _presenter.RemoveJobFromObvatorConf(SelectedCompany);
                _presenter.ReloadList();
            }
        }

        private void toolStripButton_Nytt_Click(object sender, EventArgs e) {
            using (var jobSettings = new JobSettings(_presenter.Configuration)) {
                if (jobSettings.ShowDialog(this) == DialogResult.OK) {
                    _presenter.ReloadList();
                    // Selects the company chosen in the job dialog, which must already be in the
                    // reloaded list.
                    Focus(jobSettings.SelectedCompany);
                }
            }
        }

        private void toolStripButton_Logg_Click(object sender, EventArgs e) {
            _presenter.ShowLog(SelectedCompany);
        }

        private void toolStripButton_Tvinga_Click(object sender, EventArgs e) {
            if (_presenter.CurrentAction == MainPresenter.Action.Idle) {
                Action action = () => _presenter.StartFullSynchronizeJob(SelectedCompany, true);
                action.BeginInvoke(action.EndInvoke, null);
            }
            else {
                StopCurrentJob();
            }
        }

        /// <summary>
        /// Opens a prepared mail with a fixed question template. When a row is selected, that
        /// company's log file is attached. Any failure, including a missing mail client, is shown
        /// through WarnUser instead of escaping the click handler.
        /// </summary>
        private void toolStripButton_Support_Click(object sender, EventArgs e) {
            try {
                var body =
                    "För att vi ska kunna hjälpa dig så snabbt som möjligt behöver vi veta följande:" +
                    "\n\nLicensnummer för ekonomisystemet (Detta hittar ni under Hjälp->Support->Systeminformation inifrån Edison Ekonomi):" +
                    "\n\n\nKort beskrivning av felet:" +
                    "\n\n\nI vilket läge uppstår felet?:" +
                    "\n\n\nVilket operativsystem använder du? (Windowsversion inkl. servicepack):";
                var mailMessage = new MapiMailMessage("OBVATOR", body);
                mailMessage.Recipients.Add("support@helpdesk.example");
                if (SelectedCompany != null) {
                    var logFilePath = _presenter.GetLogFilePath(SelectedCompany);
                    mailMessage.Files.Add(logFilePath);
                }

                mailMessage.ShowDialog();
            }
            catch (Exception ex) {
                WarnUser(ex.Message);
            }
        }

        /// <summary>
        /// IMainView member with no work in this view.
        /// </summary>
        public void LogJobInfo(string msg) {
        }

        private void SetupObjectListView() {
            // The status column draws its icon from the row's StatusImageKey, whose values match
            // the keys named in ListIcons.
            columnStatus.ImageGetter = StatusImageGetter;
            objectListView1.SetObjects(_configurations);
        }

        /// <summary>
        /// Returns an image key, not an image; the list resolves it through its SmallImageList.
        /// </summary>
        public object StatusImageGetter(object rowObject) {
            var configuration = rowObject as Configuration;
            return configuration.StatusImageKey;
        }

        private void ColumnClick(object sender, ColumnClickEventArgs e) {
            // Index 1 is the status column, given the column order PausePlay, Status, ID and so
            // on. Clicking it again toggles the order; clicking it after another column always
            // starts Ascending.
            if (e.Column == 1) {
                if (e.Column != _sortColumn) {
                    objectListView1.Sorting = SortOrder.Ascending;
                }
                else {
                    objectListView1.Sorting = objectListView1.Sorting == SortOrder.Ascending
                        ? SortOrder.Descending
                        : SortOrder.Ascending;
                }

                // Status sorts by icon rank through IconComparer; every other column uses
                // ObjectListView's own sort.
                objectListView1.ListViewItemSorter = new IconComparer(objectListView1);
                objectListView1.Sort();
            }
            else {
                objectListView1.Sort(e.Column);
            }

            // Remembered so the next click on the status column can tell whether to toggle.
            _sortColumn = e.Column;
        }

        private void objectListView1_SelectedIndexChanged(object sender, EventArgs e) {
            UppdateButtonStatus();
        }

        private void objectListView1_DoubleClick(object sender, EventArgs e) {
            toolStripButton_Andra_Click(null, null);
        }

        /// <summary>
        /// Reads IsActive from the row, which the list binds to its check box, and passes the
        /// opposite as the paused flag. A checked row therefore means an active, unpaused company.
        /// </summary>
        private void objectListView1_ItemChecked(object sender, ItemCheckedEventArgs e) {
            var olvListItem = e.Item as OLVListItem;
            var rowObject = olvListItem.RowObject as Configuration;
            _presenter.SetCompanyIsPaused(new Company(rowObject.ID, rowObject.Foretag), !rowObject.IsActive);
        }

        /// <summary>
        /// Same as Synka but passes false to StartJob, and it is reachable only through the
        /// debug-only Test button.
        /// </summary>
        private void toolStripButton_Test_Click(object sender, EventArgs e) {
            if (_presenter.CurrentAction == MainPresenter.Action.Idle) {
                Action action = () => _presenter.StartJob(SelectedCompany, false);
                action.BeginInvoke(action.EndInvoke, null);
            }
            else {
                StopCurrentJob();
            }
        }

        /// <summary>
        /// StatusImageKey holds an image key into ListIcons. A new row shows the
        /// Success icon and starts unchecked.
        /// </summary>
        public class Configuration {
            public bool IsActive { get; set; }

            /// <summary>
            /// Excluded from ObjectListView's attribute-based column generation; only the status
            /// image getter reads it.
            /// </summary>
            [OLVIgnore]
            public string StatusImageKey { get; set; }

            public string Status { get; set; }
            public string PausePlay { get; set; }

            public string ID { get; set; }

            public string Foretag { get; set; }

            public string AktivtAr { get; set; }

            public string LastRun { get; set; }

            public string Resultat { get; set; }

            public Configuration() {
                IsActive = false;
                StatusImageKey = "Success";
                PausePlay = "";
            }
        }

        private class IconComparer : System.Collections.IComparer {
            private readonly ObjectListView _listView;

            public IconComparer(ObjectListView listView) {
                _listView = listView;
            }

            /// <summary>
            /// Items that are not OLVListItem compare as equal.
            /// </summary>
            public int Compare(object x, object y) {
                if (!(x is OLVListItem olvListItem1) || !(y is OLVListItem olvListItem2)) {
                    return 0;
                }

                var rowObject1 = olvListItem1.RowObject as Configuration;
                var rowObject2 = olvListItem2.RowObject as Configuration;
                // The difference is rank(y) minus rank(x), so "Ascending" puts higher ranks first.
                // For example, with x on Success (0) and y on Error (2), the result is 2, which
                // places Error before Success. Descending reverses this.
                var rankDifference = SortValueFromResultIcon(rowObject2.StatusImageKey) -
                                     SortValueFromResultIcon(rowObject1.StatusImageKey);
                switch (_listView.Sorting) {
                    case SortOrder.None:
                        return 0;
                    case SortOrder.Ascending:
                        return rankDifference;
                    case SortOrder.Descending:
                        return -rankDifference;
                    default:
                        return 0;
                }
            }

            /// <summary>
            /// Ranks are Success 0, Warning 1, Error 2 and Syncing 3. Any other key, including
            /// null, ranks -1 and sorts after Success in ascending order.
            /// </summary>
            private int SortValueFromResultIcon(string imageKey) {
                if (0 == string.CompareOrdinal(imageKey, "Success")) {
                    return 0;
                }

                if (0 == string.CompareOrdinal(imageKey, "Warning")) {
                    return 1;
                }

                if (0 == string.CompareOrdinal(imageKey, "Error")) {
                    return 2;
                }

                return 0 == string.CompareOrdinal(imageKey, "Syncing") ? 3 : -1;
            }
        }

        /// <summary>
        /// Debug-only counterpart of Autosynka that passes false to StartAutoSync; when not idle it
        /// stops the current job like the other start buttons.
        /// </summary>
        private void toolStripButton_TestAutosynk_Click(object sender, EventArgs e) {
            if (_presenter.CurrentAction == MainPresenter.Action.Idle) {
                Action action = () => _presenter.StartAutoSync(false);
                action.BeginInvoke(action.EndInvoke, null);
            }
            else {
                StopCurrentJob();
            }
        }
    }
}
