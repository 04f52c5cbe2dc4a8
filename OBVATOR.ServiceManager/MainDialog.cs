/*
 * Shows one list row per company and controls a Windows service named "OBVATORService". The
 * constructor restores the saved window geometry, checks whether the service is installed and
 * builds a ServicePresenter that gets this form; OnLoad then has the presenter fill the list, and
 * rows are added through AddCompany. Each row is a Configuration held in _configurations, the same
 * list the list view is given, and rows are found again by company ID. The 500 ms timer set up in
 * the designer reads a StatusFile and updates the progress bar, the row for the company id it
 * reports, and the Service button. Window geometry is saved to the settings on close.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Edison.Model;
using OBVATOR_Service_Manager.Properties;
using BrightIdeasSoftware;
using System.ServiceProcess;
using OBVATOR.Core;
using log4net;

namespace OBVATOR_Service_Manager
{
    /// <summary>
    /// Main application window for the OBVATOR Synkroniseringstjänst monitor.
    /// Displays per-company sync status in a live-updating list view and
    /// provides Start/Stop control for the OBVATOR Windows service.
    /// </summary>
    public partial class MainDialog : Form
    {
        /// <summary> Data model row for one synchronised company in the list view. </summary>
        public class Configuration
        {
            /// <summary>
            /// A key into ListIcons. Its values must match the SetKeyName
            /// keys. OLVIgnore keeps it out of generated columns.
            /// </summary>
            [OLVIgnore] public string StatusImageKey { get; set; }

            /// <summary>
            /// Bound to the row check box through CheckedAspectName in the designer;
            /// UpdatePauseStatus keeps it as the opposite of the paused flag.
            /// </summary>
            public bool IsActive { get; set; }
            /// <summary>
            /// Aspect of the status column, but that column draws its icon from StatusImageKey
            /// through StatusImageGetter, not from this value.
            /// </summary>
            public string Status { get; set; }
            public string PausePlay { get; set; }
            public string ID { get; set; }
            public string Foretag { get; set; }
            public string LastRun { get; set; }
            public string Resultat { get; set; }

            /// <summary>
            /// A new row starts unchecked with the "Success" icon; AddCompany and UpdatePauseStatus
            /// set the real values later.
            /// </summary>
            public Configuration()
            {
                IsActive = false;
                StatusImageKey = "Success";
                PausePlay = "";
            }
        }

        /// <summary>
        /// The same list instance is given to objectListView1.SetObjects, so adding or clearing
        /// here and then calling SetObjects or RefreshObject is how rows appear and change.
        /// </summary>
        private List<Configuration> _configurations = new List<Configuration>();
        private readonly ServicePresenter _presenter;
        private ServiceController _service;   // null if OBVATOR Service not installed
        /// <summary>
        /// Index of the last clicked column; -1 means no column has been clicked yet, so the first
        /// click on the status column always sorts ascending.
        /// </summary>
        private int _sortColumn = -1;

        public MainDialog()
        {
            // Must run first: geometry restore and SetupObjectListView both use controls that are
            // created here.
            this.InitializeComponent();

            // Check service existence before showing any UI
            try
            {
                _service = new ServiceController("OBVATORService");
                // Reading ServiceHandle makes the controller open the service, which raises
                // InvalidOperationException when no service with that name exists.
                var handle = _service.ServiceHandle;  // throws if service not registered
            }
            catch (InvalidOperationException)
            {
                // A null controller is what UpdateStartButtons, ServiceStatusText and Dispose test
                // for; the Service button is hidden in that case.
                _service = null;
            }

            GeometryFromString(Settings.Default.WindowGeometry, this);

            _presenter = new ServicePresenter(this, ObvatorSettings.EdisonPath);
            this.SetupObjectListView();
        }

        /// <summary>
        /// Expects "X|Y|Width|Height|WindowState" as written by GeometryToString, e.g.
        /// "100|50|800|400|Normal". An empty string leaves the designer defaults, and any state
        /// other than Normal or Maximized (such as Minimized) matches no case and changes nothing.
        /// </summary>
        public static void GeometryFromString(string thisWindowGeometry, Form formIn)
        {
            if (string.IsNullOrEmpty(thisWindowGeometry))
                return;

            string[] wpsArray = thisWindowGeometry.Split('|');
            var thisWindowsState = wpsArray[4];

            switch (thisWindowsState)
            {
                case "Normal":
                    var newLocation = new Point(int.Parse(wpsArray[0]), int.Parse(wpsArray[1]));
                    var newSize = new Size(int.Parse(wpsArray[2]), int.Parse(wpsArray[3]));

                    // Both checks use only the primary screen's working area, measured from its
                    // top-left corner.
                    var locationFits = LocationFitsScreen(newLocation, newSize);
                    var sizeFits = SizeFitsScreen(newSize);

                    // Example: on a 1920-wide working area, location (1500, 0) with width 800
                    // gives 2300 > 1920, so the location is rejected and only the size is applied
                    // if it fits.
                    if (locationFits && sizeFits)
                    {
                        formIn.Location = newLocation;
                        formIn.Size = newSize;
                        formIn.StartPosition = FormStartPosition.Manual;
                        formIn.WindowState = FormWindowState.Normal;
                    }
                    else if (sizeFits)
                    {
                        formIn.Size = newSize;
                    }
                    break;
                case "Maximized":
                    // No normal size is stored for a maximized window, so un-maximizing puts it at
                    // (100, 100) with the designer size.
                    formIn.Location = new Point(100, 100);
                    formIn.StartPosition = FormStartPosition.Manual;
                    formIn.WindowState = FormWindowState.Maximized;
                    break;
            }
        }

        private static bool LocationFitsScreen(Point loc, Size size)
        {
            if (loc.X < 0 || loc.Y < 0) return false;
            if (loc.X + size.Width  > Screen.PrimaryScreen.WorkingArea.Width)  return false;
            if (loc.Y + size.Height > Screen.PrimaryScreen.WorkingArea.Height) return false;
            return true;
        }

        private static bool SizeFitsScreen(Size size)
        {
            return size.Height <= Screen.PrimaryScreen.WorkingArea.Height &&
                   size.Width  <= Screen.PrimaryScreen.WorkingArea.Width;
        }

        private void MainDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Geometry is captured before the form closes, while Location, Size and WindowState
            // still hold the live values.
            Settings.Default.WindowGeometry = GeometryToString(this);
            Settings.Default.Save();
        }

        /// <summary>
        /// WindowState is written with its enum name ("Normal", "Maximized", "Minimized"), which
        /// GeometryFromString matches as a string.
        /// </summary>
        public static string GeometryToString(Form mainForm)
        {
            return mainForm.Location.X
                + "|"
                + mainForm.Location.Y
                + "|"
                + mainForm.Size.Width
                + "|"
                + mainForm.Size.Height
                + "|"
                + mainForm.WindowState;
        }

        /// <summary>
        /// Returns a new Company built from the selected row's ID and Foretag, or null when nothing
        /// is selected.
        /// </summary>
        Company SelectedCompany
        {
            get
            {
                if (objectListView1.SelectedItem == null) return null;
                var config = objectListView1.SelectedItem.RowObject as Configuration;
                if (config == null) return null;
                return new Company(config.ID, config.Foretag);
            }
        }

        /// <summary>
        /// Every method that updates a row by company id goes through this lookup.
        /// </summary>
        private Configuration GetConfigurationFromCompany(string companyid)
        {
            // Ordinal, case-sensitive match. An unknown id throws.
            var config = _configurations.Where(c => string.CompareOrdinal(companyid, c.ID) == 0).FirstOrDefault();
            if (config == null)
                throw new Exception($"MainDialog::GetConfigurationFromCompany({companyid}) - Company isn't present in the list.");
            return config;
        }

        public void AddCompany(string companyid, string companyName, DateTime? lastRun, string lastResult, WorkStatus? status)
        {
            // LastRun is left empty here and filled by SetCompanyLastRun below; SetObjects runs
            // before the helpers because they look the row up in _configurations and refresh it in
            // the view.
            _configurations.Add(new Configuration() { ID = companyid, Foretag = companyName, LastRun = "", Resultat = lastResult });
            objectListView1.SetObjects(_configurations);
            // A null status keeps the "Success" key from the Configuration constructor.
            // UpdatePauseStatus runs after this, so a paused company ends with the "Pause" icon.
            if (status != null) this.SetStatusImage(companyid, status);
            UpdatePauseStatus(companyid);
            SetCompanyLastRun(companyid, lastRun);
            UppdateButtonStatus();
        }

        public void ClearCompanies()
        {
            // The list instance is kept and only emptied, so the view stays bound to the same
            // object.
            _configurations.Clear();
            objectListView1.SetObjects(_configurations);
            UppdateButtonStatus();
        }

        public void PerformStep(Company company, string message)
        {
            progressBar.PerformStep();
        }

        public void WarnUser(string message)
        {
            MessageBox.Show(message, "Fel", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public void HaltApplication()
        {
            Application.Exit();
        }

        /// <summary>
        /// Damaged invoices or errors take precedence over warnings; only a result with none of
        /// them gets "Success". The bar is then filled to its maximum.
        /// </summary>
        public void ReportResult(string companyid, IJobResult result, bool showErrorReportMessageBox)
        {
            if (result.HasDamagedInvoices || result.HasErrors)
                this.SetStatusImage(companyid, WorkStatus.Error);
            else if (result.HasWarnings)
                this.SetStatusImage(companyid, WorkStatus.Warning);
            else
                this.SetStatusImage(companyid, WorkStatus.Success);

            progressBar.Value = progressBar.Maximum;
            this.SetCompanyResult(companyid, result.ToShortString());
        }

        public void UpdatePauseStatus(string companyid)
        {
            var config = this.GetConfigurationFromCompany(companyid);
            var isPaused = _presenter.IsCompanyPaused(companyid);

            // When not paused the icon key is left unchanged, so the previous result icon stays.
            if (isPaused)
                config.StatusImageKey = "Pause";

            config.PausePlay = isPaused ? "Pausad" : "Aktiv";
            config.IsActive  = !isPaused;

            objectListView1.RefreshObject(config);
        }

        public void InitializeComplete()
        {
            // Used once the presenter has added all rows, so the list ends sorted by company ID.
            objectListView1.Sort(columnForetagId, SortOrder.Ascending);
        }

        // -------------------------------------------------------------------------
        // Service start/stop button
        // -------------------------------------------------------------------------

        /// <summary>
        /// Updates the Service button appearance and enabled state to reflect
        /// the current service status.  Call this whenever the service status
        /// might have changed (timer tick, after Start/Stop).
        /// </summary>
        public void UpdateStartButtons()
        {
            if (_service == null)
            {
                // Service not installed — hide the button entirely
                toolStripButton_Synka.Visible = false;
                return;
            }

            // The controller keeps the status it last read until Refresh, so a start or stop made
            // outside the program shows only after it.
            _service.Refresh();
            // Only Stopped and Running enable the button; the image "Synka" means start and
            // "Stoppa" means stop.
            switch (_service.Status)
            {
                case ServiceControllerStatus.Stopped:
                    // Ready to start
                    toolStripButton_Synka.Enabled = true;
                    toolStripButton_Synka.Image   = SyncButtonImages.Images["Synka"];
                    break;

                case ServiceControllerStatus.Running:
                    // Ready to stop
                    toolStripButton_Synka.Enabled = true;
                    toolStripButton_Synka.Image   = SyncButtonImages.Images["Stoppa"];
                    break;

                default:
                    // StopPending, StartPending, etc. — button waits for stable state
                    toolStripButton_Synka.Enabled = false;
                    toolStripButton_Synka.Image   = SyncButtonImages.Images["Synka"];
                    break;
            }
        }

        private void toolStripButton_Synka_Click(object sender, System.EventArgs e)
        {
            // Reads the status cached by the last Refresh in UpdateStartButtons. In a pending
            // state neither branch runs and only the button is updated.
            if (_service.Status == ServiceControllerStatus.Stopped)
            {
                try
                {
                    _service.Start();
                    // WaitForStatus blocks the UI thread for up to 10 seconds; if the service does
                    // not reach the state in time it throws, and the message is shown through
                    // WarnUser.
                    _service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromMilliseconds(10000));
                }
                catch (Exception ex)
                {
                    WarnUser("Cannot start service: " + ex.Message);
                }
            }
            else if (_service.Status == ServiceControllerStatus.Running)
            {
                try
                {
                    _service.Stop();
                    _service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMilliseconds(10000));
                }
                catch (Exception ex)
                {
                    WarnUser("Cannot stop service: " + ex.Message);
                }
            }

            UpdateStartButtons();
        }

        private void OnLoad(object sender, System.EventArgs e)
        {
            // Starts from an empty list before the presenter loads the companies.
            this._configurations.Clear();
            this.objectListView1.SetObjects(this._configurations);
            this.ReloadCompanyList();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // A new StatusFile is created on every tick and read through out parameters; no reader
            // is kept between ticks.
            new StatusFile(ObvatorSettings.EdisonPath)
                .ReadStatus(out var id, out var status, out var message, out var max, out var value, out var lastRun);

            // A maximum of zero is shown as an empty bar with a maximum of 50.
            if (max == 0)
            {
                progressBar.Maximum = 50;
                progressBar.Value   = 0;
            }
            else
            {
                // Maximum is set before Value because ProgressBar only accepts a Value between
                // Minimum and Maximum.
                progressBar.Maximum = max;
                progressBar.Value   = value;
            }

            // With no company id, or one not in the list, only the progress bar and buttons update.
            if (id != null && id != "" && _configurations.Any(c => c.ID == id))
            {
                // The status string from the file is used directly as the icon key, so it has to
                // be one of the ListIcons key names.
                var c = this.GetConfigurationFromCompany(id);
                c.StatusImageKey = status;
                c.LastRun = lastRun;

                // While syncing the label shows the file's message; otherwise it shows the service
                // state. The row's Resultat gets the message in both cases.
                if (status == "Syncing")
                {
                    progressStatusLabel.Text = message;
                    c.Resultat = message;
                }
                else
                {
                    progressStatusLabel.Text = ServiceStatusText();
                    c.Resultat = message;
                }
                objectListView1.RefreshObject(c);
            }

            // Refreshes the service status each tick, so a start or stop made outside the program
            // reaches the button within about half a second.
            UpdateStartButtons();
        }

        /// <summary>
        /// Reads the status the controller last cached, refreshed on the previous call to
        /// UpdateStartButtons.
        /// </summary>
        private string ServiceStatusText()
        {
            if (_service == null) return "";
            return _service.Status == ServiceControllerStatus.Running
                ? "Inväntar nästa synkronisering"
                : "Tjänsten 'OBVATOR Service' är stoppad på denna dator. Service status: " + _service.Status;
        }

        private void ReloadCompanyList()
        {
            this.progressStatusLabel.Text = "Laddar data från Edison";

            try
            {
                // Any failure while loading is fatal: the message is shown and the process ends
                // with exit code 1.
                this._presenter.Initialize();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Kritiskt fel", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Environment.Exit(1);
            }

            // Selecting the first row raises SelectedIndexChanged, which enables the Logg button.
            if (_configurations.Count > 0)
                this.objectListView1.SelectedIndex = 0;

            this.progressStatusLabel.Text = "Redo";
        }

        public void UpdateProgress(object messageObject)
        {
            this.progressStatusLabel.Text = messageObject.ToString();
        }

        private void SetStatusImage(string companyid, WorkStatus? status)
        {
            var config = this.GetConfigurationFromCompany(companyid);
            // Only Success, Warning and Error are accepted; other values throw, and a null status
            // throws when Value is read.
            switch (status.Value)
            {
                case WorkStatus.Success:  config.StatusImageKey = "Success"; break;
                case WorkStatus.Warning:  config.StatusImageKey = "Warning"; break;
                case WorkStatus.Error:    config.StatusImageKey = "Error";   break;
                default: throw new ArgumentOutOfRangeException("status");
            }
            objectListView1.RefreshObject(config);
        }

        private void DisplayErrorMessage(string companyid, string message)
        {
            this.SetCompanyResult(companyid, message);
        }

        private void SetCompanyResult(string companyid, string message)
        {
            var config = GetConfigurationFromCompany(companyid);
            config.Resultat = message;
            objectListView1.RefreshObject(config);
        }

        private void SetCompanyLastRun(string companyid, DateTime? lastRun)
        {
            // Formats as year-month-day and 24-hour hours:minutes; a null time gives an empty
            // cell.
            string s = (lastRun != null) ? lastRun.Value.ToString("yyyy-MM-dd HH:mm") : "";
            var config = GetConfigurationFromCompany(companyid);
            config.LastRun = s;
            objectListView1.RefreshObject(config);
        }

        private void UppdateButtonStatus()
        {
            // Update Service + Log together on every selection change
            UpdateStartButtons();

            // The Logg button needs a selected company because its click handler passes
            // SelectedCompany to the presenter.
            if (SelectedCompany == null)
            {
                toolStripButton_Logg.Enabled = false;
                return;
            }
            toolStripButton_Logg.Enabled = true;
        }

        private void toolStripButton_Logg_Click(object sender, EventArgs e)
        {
            _presenter.ShowLog(this.SelectedCompany);
        }

        private void SetupObjectListView()
        {
            // The status column shows the icon whose ListIcons key StatusImageGetter returns, not
            // the text of the Status aspect.
            this.columnStatus.ImageGetter = new ImageGetterDelegate(this.StatusImageGetter);
            this.objectListView1.SetObjects(this._configurations);
        }

        public object StatusImageGetter(object rowObject)
        {
            var config = rowObject as Configuration;
            return config.StatusImageKey;
        }

        private void ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // The status column is sorted by icon severity with IconComparer; other columns use
            // the list view's own Sort(column).
            if (e.Column == columnStatus.Index)
            {
                // A first click on the status column always sorts ascending; repeated clicks
                // switch between ascending and descending.
                if (e.Column != _sortColumn)
                    objectListView1.Sorting = SortOrder.Ascending;
                else
                    objectListView1.Sorting = objectListView1.Sorting == SortOrder.Ascending
                        ? SortOrder.Descending
                        : SortOrder.Ascending;

                objectListView1.ListViewItemSorter = new IconComparer(objectListView1);
                objectListView1.Sort();
            }
            else
            {
                objectListView1.Sort(e.Column);
            }
            // Kept for every column, so clicking another column and then the status column again
            // starts over at ascending.
            _sortColumn = e.Column;
        }

        private void objectListView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            UppdateButtonStatus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            // The service controller is not in the components container, so it is disposed here
            // separately.
            if (disposing && _service != null)
            {
                _service.Dispose();
                _service = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Orders rows by status icon severity for the status column, following the list view's
        /// current Sorting.
        /// </summary>
        private class IconComparer : System.Collections.IComparer
        {
            private ObjectListView _listView;

            public IconComparer(ObjectListView listView) => _listView = listView;

            public int Compare(object x, object y)
            {
                var item1 = x as OLVListItem;
                var item2 = y as OLVListItem;
                if (item1 == null || item2 == null) return 0;

                var c1 = item1.RowObject as Configuration;
                var c2 = item2.RowObject as Configuration;

                // Subtracts x's value from y's, so higher severity comes first when ascending.
                // Example: x Success (0), y Error (2) gives 2, which places x after y.
                int keyDiff = SortValueFromResultIcon(c2.StatusImageKey) - SortValueFromResultIcon(c1.StatusImageKey);

                switch (_listView.Sorting)
                {
                    case SortOrder.None:       return 0;
                    case SortOrder.Ascending:  return  keyDiff;
                    case SortOrder.Descending: return -keyDiff;
                    default: return 0;
                }
            }

            private int SortValueFromResultIcon(string imageKey)
            {
                if (string.CompareOrdinal(imageKey, "Success")  == 0) return 0;
                if (string.CompareOrdinal(imageKey, "Warning")  == 0) return 1;
                if (string.CompareOrdinal(imageKey, "Error")    == 0) return 2;
                if (string.CompareOrdinal(imageKey, "Syncing")  == 0) return 3;
                // "Pause", "Play" and any other key return -1, so in ascending order they sort
                // after Success.
                return -1;
            }
        }
    }
}
