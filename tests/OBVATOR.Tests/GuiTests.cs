using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using BrightIdeasSoftware;
using OBVATOR.Core;
using OBVATOR.GUI;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace OBVATOR.Tests
{
    /// <summary>
    /// The main window (under Xvfb) on the UI thread, started as the program starts it on a copy of the
    /// sample folder, and its toolbar buttons clicked as a user clicks them; message boxes are answered as
    /// they appear.
    /// </summary>
    public class GuiTests : IDisposable
    {
        /// <summary>
        /// Reaches the private instance fields of the forms, since their controls are not public.
        /// </summary>
        const BindingFlags Flags = BindingFlags.NonPublic | BindingFlags.Instance;
        const string NoPalette = "http://127.0.0.1:1/";
        /// <summary>
        /// Field initializers run before the constructor, so the folder copy exists and the
        /// settings file is backed up before EdisonPath is changed.
        /// </summary>
        readonly SampleFolder _edison = new SampleFolder();
        readonly SettingsBackup _settings = new SettingsBackup();
        /// <summary>
        /// Stays null unless a test reads Palette, and Dispose checks for that.
        /// </summary>
        PaletteStandIn _palette;
        MainDialog _dialog;

        public GuiTests()
        {
            // Set after SettingsBackup has taken its copy, so Dispose can put the earlier settings
            // file back.
            ObvatorSettings.EdisonPath = _edison.Path;
        }

        public void Dispose()
        {
            // The form was made on the UI thread, so it is also disposed there; it is null if the
            // test never called Open.
            UiThread.Run(() => _dialog?.Dispose());
            _palette?.Dispose();
            _settings.Dispose();
            _edison.Dispose();
        }

        PaletteStandIn Palette => _palette ?? (_palette = new PaletteStandIn());

        /// <summary>
        /// GetField returns null for a name that does not exist, so a misspelled name fails here
        /// with a NullReferenceException.
        /// </summary>
        T Field<T>(string name) => (T)typeof(MainDialog).GetField(name, Flags).GetValue(_dialog);

        MainPresenter Presenter => Field<MainPresenter>("_presenter");

        List<MainDialog.Configuration> Rows => Field<List<MainDialog.Configuration>>("_configurations");

        /// <summary>
        /// Both checks are needed: the presenter can have no current action while a job is still
        /// started.
        /// </summary>
        bool Idle => Presenter.CurrentAction == MainPresenter.Action.Idle && !Presenter.IsAJobStarted();

        string Conf => Path.Combine(_edison.Path, "obvator.conf");

        /// <summary>
        /// Shows the window and waits until it has loaded the jobs of obvator.conf.
        /// </summary>
        void Open()
        {
            _dialog = new MainDialog();
            _dialog.Show();
            // The status label showing this text is taken as the sign that loading is done; Pump
            // fails the test if it never appears within a minute.
            Pump(() => Field<Label>("progressStatusLabel").Text == "Redo");
        }

        /// <summary>
        /// Clicks the toolbar button, then runs the window until done holds, answering every message box.
        /// </summary>
        void Click(string button, Func<bool> done = null, DialogResult answer = DialogResult.OK)
        {
            // A timer made on the UI thread also ticks inside a modal box's own message loop, so
            // it can answer a box while PerformClick is still blocked in it.
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) => _answerMessageBoxes(answer);
                timer.Start();
                // PerformClick returns only when the button's handler has finished, including any
                // modal box it showed.
                Field<ToolStripButton>(button).PerformClick();
                // With no condition, the check passes at once and Click returns right after the
                // handler.
                Pump(done ?? (() => true));
            }
        }

        static void Pump(Func<bool> done)
        {
            // Checks the condition, runs pending messages, then sleeps 20 ms, for up to one minute
            // of wall-clock time.
            for (var end = DateTime.Now.AddMinutes(1); !done() && DateTime.Now < end; Thread.Sleep(20))
                Application.DoEvents();
            // Evaluates the condition once more, so a timeout fails the test instead of letting it
            // go on with a half-finished window.
            Assert.True(done());
        }

        static void _answerMessageBoxes(DialogResult answer)
        {
            // Boxes are matched by type name; ToList copies the list first, since setting
            // DialogResult closes a box and so changes Application.OpenForms.
            foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                box.DialogResult = answer;
        }

        [Fact]
        public void NewJobFromTheJobDialogIsSavedToObvatorConfAndListed()
        {
            UiThread.Run(() =>
            {
                Open();
                // The job dialog is modal: a timer in its message loop fills it in as a user does and presses OK.
                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    // Returns until the job dialog is actually shown, so the timer keeps ticking
                    // until then.
                    var job = Application.OpenForms.OfType<JobSettings>().FirstOrDefault(f => f.Visible);
                    if (job == null) return;
                    // Stopped before OK is pressed so the dialog is not filled in a second time.
                    timer.Stop();
                    job.RALTAVEXServerName = "http://127.0.0.1:8090/";
                    job.RALTAVEXDatabase = "PALETTE";
                    job.RALTAVEXUserName = "edisonintegration";
                    job.RALTAVEXPassword = "hemligt";
                    job.RALTAVEXCompanyId = "BG2test";
                    ((Button)job.AcceptButton).PerformClick();
                };
                timer.Start();
                Field<ToolStripButton>("toolStripButton_Nytt").PerformClick();
                // Runs only after PerformClick has returned, that is after the modal job dialog
                // was closed by OK.
                timer.Dispose();

                // The first company without a job is chosen, with its active year.
                var company = XDocument.Load(Conf).Root.Elements("company").Single();
                var baltzar = company.Element("baltzar");
                // Compared as arrays so a mismatch shows every field of the written job at once.
                Assert.Equal(new[] { "100", "http://127.0.0.1:8090/", "BG2test", "PALETTE", "edisonintegration", "hemligt" },
                    new[] { (string)company.Attribute("id"), (string)baltzar.Attribute("url"), (string)baltzar.Attribute("company"),
                        (string)baltzar.Attribute("database"), (string)baltzar.Attribute("username"), (string)baltzar.Attribute("password") });
                // Single also checks that exactly one job is listed.
                var row = Rows.Single();
                // The expected active year is formatted with the current culture's short date, as
                // the row shows it.
                Assert.Equal(("100", "Exempelbolaget AB", new DateTime(2026, 1, 1).ToShortDateString(), "Aktiv"),
                    (row.ID, row.Foretag, row.AktivtAr, row.PausePlay));
            });
        }

        [Fact]
        public void SettingsStoreAFolderWithCompaniesAndRefuseOneWithout()
        {
            UiThread.Run(() =>
            {
                // 7 is not one of the listed intervals, so the combo shows none.
                ObvatorSettings.SyncInterval = 7;
                using (var other = new SampleFolder())
                using (var dialog = new SettingsDialog())
                {
                    dialog.Show();
                    // Local helper for the settings dialog's private controls, like Field does for
                    // the main window.
                    T Control<T>(string name) => (T)typeof(SettingsDialog).GetField(name, Flags).GetValue(dialog);
                    // The SMTP password box masks what is typed.
                    Assert.True(Control<TextBox>("txtSMTPPassword").UseSystemPasswordChar);

                    // A company's subfolder instead of the folder above it is refused: an error
                    // text is shown and EdisonPath keeps its old value.
                    Control<TextBox>("txtEdisonDatabase").Text = Path.Combine(other.Path, "100");
                    Control<Button>("okButton").PerformClick();
                    Assert.Equal(("Hittar inga företag i den angivna sökvägen.", _edison.Path), (Control<Label>("labelErrorMessage").Text, ObvatorSettings.EdisonPath));

                    // The folder that holds the companies is accepted: the error text is cleared
                    // and the path is stored.
                    Control<TextBox>("txtEdisonDatabase").Text = other.Path;
                    Control<Button>("okButton").PerformClick();
                    // Saving leaves SyncInterval at 7 even though the combo showed no entry for
                    // it.
                    Assert.Equal(("", other.Path, 7), (Control<Label>("labelErrorMessage").Text, ObvatorSettings.EdisonPath, ObvatorSettings.SyncInterval));
                }

                // Ny's address box lowercases as the user types, and the typing goes on where it was.
                using (var address = new FormErrorNotificationMailAddress(new ListBox().Items, ""))
                {
                    address.Show();
                    var box = (TextBox)typeof(FormErrorNotificationMailAddress).GetField("textBoxMailAddressReceiverOfNotification", Flags).GetValue(address);
                    // Assigning SelectedText one character at a time types at the caret, so the
                    // expected text only comes out if the caret stays at the end after each
                    // lowercasing.
                    foreach (var key in "ekoNomi@Ex.se") box.SelectedText = key.ToString();
                    Assert.Equal("ekonomi@ex.se", box.Text);
                }
            });
        }

        [Fact]
        public void RemovedJobLeavesObvatorConfAndTheList()
        {
            UiThread.Run(() =>
            {
                // Writes jobs for companies 100 and 200, so removing the selected first row leaves
                // only 200.
                _edison.WriteJobs(NoPalette);
                Open();
                // The first row is selected once loaded; "Vill du ta bort jobbet?" is answered Ja.
                Click("toolStripButton_Tabort", answer: DialogResult.Yes);
                // Both the list and obvator.conf must lose job 100.
                Assert.Equal(new[] { "200" }, Rows.Select(r => r.ID));
                Assert.Equal(new[] { "200" }, XDocument.Load(Conf).Root.Elements("company").Select(c => (string)c.Attribute("id")));
            });
        }

        [Fact]
        public void ForceResendsEveryRecordOfAnUnchangedRegister()
        {
            UiThread.Run(() =>
            {
                _edison.WriteJobs(Palette.Url);
                // Copies the registers into SNAPSHOT, so a normal sync would find no changes for
                // company 100.
                _edison.Snapshot("100");
                Open();
                // Waits for the presenter to be idle and for the job's log to record the end of
                // the run.
                Click("toolStripButton_Tvinga", () => Idle && _edison.JobLog("100").Contains("<SyncEnd"));
                // The snapshot matches, so only a full sync sends the accounts.
                Assert.Equal(7, Palette.Received.Elements("AccountItem").Count());
            });
        }

        [Fact]
        public void SyncAllRunsEveryJob()
        {
            UiThread.Run(() =>
            {
                _edison.WriteJobs(Palette.Url);
                Open();
                // The run is over only when both jobs have logged their end and the presenter is
                // idle.
                Click("toolStripButton_SynkaAll", () => Idle && new[] { "100", "200" }.All(id => _edison.JobLog(id).Contains("<SyncEnd")));
                // Rows are in job order, 100 then 200: the first job ends with errors, the second
                // without.
                Assert.Equal(new[] { "Synkronisering genomförd med fel.", "Synkronisering genomförd utan fel." }, Rows.Select(r => r.Resultat));
            });
        }

        [Fact]
        public void AutoSyncRunsTheUnpausedJobsAndMailsTheResult()
        {
            UiThread.Run(() =>
            {
                ObvatorSettings.SMTPServer = "127.0.0.1";
                ObvatorSettings.SMTPSender = "obvator@127.0.0.1";
                ObvatorSettings.ListErrorReportMailAddresses = new List<string> { "ekonomi@127.0.0.1" };
                // Job 200 is written as paused, so auto sync must leave it out.
                _edison.WriteJobs(Palette.Url, "200");
                // The code mails to port 25.
                var smtp = new TcpListener(IPAddress.Loopback, 25);
                smtp.Start();
                // Held unset while the test runs, so the fake SMTP server does not answer the
                // mail's data until the test allows it.
                var stopped = new ManualResetEventSlim();
                try
                {
                    string mail = null;
                    var data = new ManualResetEventSlim();
                    // A background thread, so a receiver still blocked in AcceptTcpClient does not
                    // keep the test process alive.
                    new Thread(() => mail = _receiveMail(smtp, data, stopped)) { IsBackground = true }.Start();
                    Open();
                    // Autosynka is stopped while the worker waits for the reply to its mail, so the worker
                    // ends with this cycle instead of sleeping on into later tests.
                    Click("toolStripButton_AutoSync", () => data.IsSet);
                    // The second click turns auto sync off; the test then waits until no job is
                    // running.
                    Click("toolStripButton_AutoSync", () => Idle);
                    // Lets the receiver reply to the mail's data so the sending worker can finish.
                    stopped.Set();
                    // mail is set when the receiver returns after QUIT or a closed connection.
                    Pump(() => mail != null);

                    Assert.Contains("RCPT TO:<ekonomi@127.0.0.1>", mail);
                    Assert.Contains("<SyncEnd", _edison.JobLog("100"));
                    // JobLog returns an empty string when no log file exists, so the paused job
                    // never ran.
                    Assert.Equal("", _edison.JobLog("200"));
                }
                finally
                {
                    // Set again here so the receiver thread is not left waiting if an assert above
                    // failed.
                    stopped.Set();
                    smtp.Stop();
                }
            });
        }

        /// <summary>
        /// Takes one mail over SMTP and returns what the client said; it tells when the mail's data has
        /// come, and replies to it once stopped is set.
        /// </summary>
        static string _receiveMail(TcpListener listener, ManualResetEventSlim data, ManualResetEventSlim stopped)
        {
            // Records each command line and every line of the message body; the final QUIT line is
            // not recorded.
            var said = new StringBuilder();
            using (var client = listener.AcceptTcpClient())
            using (var reader = new StreamReader(client.GetStream()))
            using (var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
            {
                // The greeting the client waits for before it sends its first command.
                writer.WriteLine("220 127.0.0.1");
                // Runs until QUIT or until the client closes the connection, when ReadLine returns
                // null.
                for (var line = reader.ReadLine(); line != null && !line.StartsWith("QUIT"); line = reader.ReadLine())
                {
                    said.AppendLine(line);
                    if (line.StartsWith("DATA"))
                    {
                        // After the 354 reply, the body is read up to the line holding only a dot,
                        // which ends the data.
                        writer.WriteLine("354 Start mail input");
                        while ((line = reader.ReadLine()) != null && line != ".") said.AppendLine(line);
                        data.Set();
                        // Holds back the reply to the data, so the client stays in its send until
                        // the test sets stopped.
                        stopped.Wait();
                    }
                    writer.WriteLine("250 OK");
                }
                writer.WriteLine("221 Bye");
            }
            return said.ToString();
        }

        [Fact]
        public void UncheckedRowIsSavedAsPaused()
        {
            UiThread.Run(() =>
            {
                _edison.WriteJobs(NoPalette);
                Open();
                // Unchecking the second row, job 200, is enough for it to be written to
                // obvator.conf; no save is clicked.
                Field<ObjectListView>("objectListView1").Items[1].Checked = false;
                Assert.Equal("Pausad", Rows[1].PausePlay);
                Assert.Equal(new[] { "100 False", "200 True" },
                    XDocument.Load(Conf).Root.Elements("company").Select(c => (string)c.Attribute("id") + " " + (string)c.Attribute("paused")));
            });
        }

        [Fact]
        public void SupportMailCarriesTheSelectedJobsLog()
        {
            UiThread.Run(() =>
            {
                _edison.WriteJobs(NoPalette);
                // The same log path the program uses for company 100 in this folder.
                var log = JobLog.GetLogFilePathAndFilename("100", _edison.Path);
                File.WriteAllText(log, "<SyncStart Time=\"2026-01-02 10:00:00\" />\n");
                // Lists the mails already in the temp folder so that only the one this test makes
                // is picked below.
                var earlier = Directory.GetFiles(Path.GetTempPath(), "OBVATOR-*.eml");
                Open();
                // The box that tells where the mail lies is answered OK.
                Click("toolStripButton_Support");
                // Single also fails if no mail, or more than one, was written.
                var mail = Directory.GetFiles(Path.GetTempPath(), "OBVATOR-*.eml").Except(earlier).Single();
                var text = File.ReadAllText(mail);
                // Deleted before the asserts so a failing assert does not leave the file behind.
                File.Delete(mail);
                Assert.Contains("To: support@helpdesk.example", text);
                Assert.Contains("filename=\"100.ewil\"", text);
                // The attachment carries the whole log file as base64.
                Assert.Contains(Convert.ToBase64String(File.ReadAllBytes(log)), text);
            });
        }

        [Theory]
        [InlineData("100|50|800|600|Normal", "100|50|800|600|Normal")]
        [InlineData("100|50|800|600|Maximized", "100|100|300|300|Maximized")]
        public void GeometryStringIsRestoredAndWrittenBack(string stored, string written)
        {
            UiThread.Run(() =>
            {
                using (var form = new Form())
                {
                    // The string holds position, size and window state, separated by bars.
                    MainDialog.GeometryFromString(stored, form);
                    // A normal window comes back as stored; a maximized one is written back with
                    // other bounds and the same state.
                    Assert.Equal(written, MainDialog.GeometryToString(form));
                }
            });
        }
    }
}
