/*
 * Drives the Service Manager's MainDialog, a different window from OBVATOR.GUI's, on the UI thread
 * against a temp copy of the sample folder. Open writes obvator.conf with company 100 paused and
 * 200 active before the window is made. Private fields are read and private handlers are called by
 * reflection. Pump spins the message loop for a fixed time, so the window's timer gets to tick,
 * instead of waiting on a condition. The tests write services.txt beside the test binaries to set
 * the service's state, read it back to see what the window's button did, and delete it when no
 * service should exist; obvator.status in the folder carries a job's live progress.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BrightIdeasSoftware;
using OBVATOR.Core;
using OBVATOR_Service_Manager;
using Xunit;

namespace OBVATOR.Tests
{
    /// <summary>
    /// The monitor (under Xvfb) on the UI thread, shown as the program shows it on a copy of the sample
    /// folder.
    /// </summary>
    public class ServiceManagerTests : IDisposable
    {
        const BindingFlags Flags = BindingFlags.NonPublic | BindingFlags.Instance;
        readonly SampleFolder _edison = new SampleFolder();
        readonly SettingsBackup _settings = new SettingsBackup();
        /// <summary>
        /// Deleted in Dispose, so each test starts without a service unless it writes one.
        /// </summary>
        readonly string _services = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "services.txt");
        MainDialog _dialog;

        public void Dispose()
        {
            UiThread.Run(() => _dialog?.Dispose());
            // File.Delete does not throw when the file is missing, so tests that never wrote it
            // are fine.
            File.Delete(_services);
            _settings.Dispose();
            _edison.Dispose();
        }

        T Field<T>(string name) => (T)typeof(MainDialog).GetField(name, Flags).GetValue(_dialog);

        List<MainDialog.Configuration> Rows => Field<List<MainDialog.Configuration>>("_configurations");

        void Open()
        {
            File.WriteAllText(Path.Combine(_edison.Path, "obvator.conf"),
                "<configuration><company id=\"100\" paused=\"True\"><baltzar /></company><company id=\"200\"><baltzar /></company></configuration>");
            // Set before the window is made so it opens on this folder.
            ObvatorSettings.EdisonPath = _edison.Path;
            _dialog = new MainDialog();
            _dialog.Show();
        }

        /// <summary>
        /// Lets the window's timer (500 ms) run.
        /// </summary>
        static void Pump(int milliseconds = 1200)
        {
            // Spins for the whole time; the default of 1200 ms covers more than two ticks of the
            // 500 ms timer.
            for (var end = DateTime.Now.AddMilliseconds(milliseconds); DateTime.Now < end; Thread.Sleep(20))
                Application.DoEvents();
        }

        [Fact]
        public void CompaniesAreListedFromTheirLogsAndTheStatusColumnSortsByIcon()
        {
            UiThread.Run(() =>
            {
                // 100's last run has a warning; 200's last run is clean.
                File.WriteAllText(JobLog.GetLogFilePathAndFilename("100", _edison.Path),
                    "<SyncStart Time=\"2026-01-02 10:00:00\" />\n<Warning Time=\"2026-01-02 10:00:01\" />\n<SyncEnd Time=\"2026-01-02 10:00:02\" />\n");
                File.WriteAllText(JobLog.GetLogFilePathAndFilename("200", _edison.Path),
                    "<SyncStart Time=\"2026-01-03 11:30:00\" />\n<SyncEnd Time=\"2026-01-03 11:30:02\" />\n");
                Open();

                Assert.Equal(new[] { "100", "200" }, Rows.Select(r => r.ID));
                Assert.Equal(new[] { "Exempelbolaget AB", "Provföretaget AB" }, Rows.Select(r => r.Foretag));
                // The last run is the time of the run's SyncStart, shown to the minute.
                Assert.Equal(new[] { "2026-01-02 10:00", "2026-01-03 11:30" }, Rows.Select(r => r.LastRun));
                // Company 100 shows Pause because it is paused in obvator.conf, although its last
                // run has a warning.
                Assert.Equal(new[] { "Pause", "Success" }, Rows.Select(r => r.StatusImageKey));
                Assert.Contains("problem", Rows[0].Resultat);
                // A run with no warnings or errors leaves the result column empty.
                Assert.Equal("", Rows[1].Resultat);

                // A click on the status column (the first) puts the higher-ranked Success before Pause.
                var list = Field<ObjectListView>("objectListView1");
                // Calls the column-click handler directly for column 0, with no sender.
                typeof(MainDialog).GetMethod("ColumnClick", Flags).Invoke(_dialog, new object[] { null, new ColumnClickEventArgs(0) });
                // The order is read from the list's items; Rows itself is not checked.
                Assert.Equal(new[] { "200", "100" }, list.Items.Cast<OLVListItem>().Select(i => ((MainDialog.Configuration)i.RowObject).ID));
            });
        }

        [Fact]
        public void StartAndStopChangeTheServiceAndTheButtonFollowsIt()
        {
            UiThread.Run(() =>
            {
                // A stopped service for the window to find on its next timer tick.
                File.WriteAllText(_services, "OBVATORService;Stopped\n");
                Open();
                // The placeholder images are blank, so the button's two images get colours of their own.
                var images = Field<ImageList>("SyncButtonImages");
                images.Images.Clear();
                images.Images.Add("Synka", _filled(Color.Green));
                images.Images.Add("Stoppa", _filled(Color.Red));
                var button = Field<ToolStripButton>("toolStripButton_Synka");
                // Combines the file's service state, whether the button is enabled, and which
                // image it shows, told apart by one pixel's colour.
                Func<string> state = () => File.ReadAllText(_services).Trim() + " " + button.Enabled + " " +
                    (((Bitmap)button.Image).GetPixel(1, 1).ToArgb() == Color.Red.ToArgb() ? "Stoppa" : "Synka");

                // Lets the timer read services.txt and set the button.
                Pump();
                Assert.Equal("OBVATORService;Stopped True Synka", state());
                // A click starts the stopped service: the file then says Running and the button
                // shows the stop image.
                button.PerformClick();
                Assert.Equal("OBVATORService;Running True Stoppa", state());
                button.PerformClick();
                Assert.Equal("OBVATORService;Stopped True Synka", state());
                // Started outside the program: the timer shows it.
                File.WriteAllText(_services, "OBVATORService;Running\n");
                Pump();
                Assert.Equal("OBVATORService;Running True Stoppa", state());

                // Without the service the button is gone.
                File.Delete(_services);
                // The old window is disposed first, since Open replaces _dialog.
                _dialog.Dispose();
                Open();
                // 600 ms leaves room for one tick of the timer.
                Pump(600);
                Assert.False(Field<ToolStripButton>("toolStripButton_Synka").Available);
            });
        }

        static Bitmap _filled(Color color)
        {
            // A solid 16 by 16 image; the Graphics is disposed, while the bitmap goes to the
            // ImageList.
            var bitmap = new Bitmap(16, 16);
            using (var graphics = Graphics.FromImage(bitmap)) graphics.Clear(color);
            return bitmap;
        }

        [Fact]
        public void LiveStatusShowsOnItsRowTheStatusLineAndTheBarAndNoFileMeansNoJob()
        {
            UiThread.Run(() =>
            {
                Open();
                var bar = Field<ProgressBar>("progressBar");
                var statusFile = Path.Combine(_edison.Path, "obvator.status");
                // The lines are, in order, company id, status, message, number of steps, current
                // step and time, as the next assert reads them.
                File.WriteAllLines(statusFile, new[] { "200", "Syncing", "Hämtar fakturor", "8", "3", "2026-02-01 09:15" });
                Pump();
                var row = Rows.Single(r => r.ID == "200");
                // One line of the file feeds both the row and the window's status label and bar.
                Assert.Equal(("Syncing", "Hämtar fakturor", "2026-02-01 09:15", "Hämtar fakturor", 8, 3),
                    (row.StatusImageKey, row.Resultat, row.LastRun, Field<Label>("progressStatusLabel").Text, bar.Maximum, bar.Value));

                File.Delete(statusFile);
                Pump();
                // With no status file the bar goes back to its default of 50 steps at step 0.
                Assert.Equal((50, 0), (bar.Maximum, bar.Value));

                // A company not in the list, such as one added after the start, leaves the rows alone.
                Field<System.Windows.Forms.Timer>("timer1").Stop();
                File.WriteAllLines(statusFile, new[] { "300", "Syncing", "Hämtar fakturor", "8", "3", "2026-02-01 09:15" });
                typeof(MainDialog).GetMethod("timer1_Tick", Flags).Invoke(_dialog, new object[] { null, EventArgs.Empty });
                // Only the bar is checked: it still takes the steps from the file for a company
                // that is not listed.
                Assert.Equal((8, 3), (bar.Maximum, bar.Value));
            });
        }
    }
}
