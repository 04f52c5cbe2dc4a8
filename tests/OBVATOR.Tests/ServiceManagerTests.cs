using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrightIdeasSoftware;
using OBVATOR.Core;
using OBVATOR_Service_Manager;
using Xunit;

namespace OBVATOR.Tests
{
    public class ServiceManagerTests : IDisposable
    {
        readonly SampleFolder _edison = new SampleFolder();
        readonly string _oldEdisonPath = ObvatorSettings.EdisonPath;

        public void Dispose()
        {
            ObvatorSettings.EdisonPath = _oldEdisonPath;
            _edison.Dispose();
        }

        [Fact]
        public void StatusFileIsReadAndNoFileMeansNoCompany()
        {
            var statusFile = new StatusFile(_edison.Path);
            statusFile.ReadStatus(out var id, out _, out _, out var max, out _, out _);
            Assert.Null(id);
            Assert.Equal(0, max);

            File.WriteAllLines(Path.Combine(_edison.Path, "obvator.status"), new[] { "200", "Syncing", "Hämtar fakturor", "8", "3", "2026-01-02 10:00" });
            statusFile.ReadStatus(out id, out var status, out var message, out max, out var value, out var lastRun);
            Assert.Equal(new object[] { "200", "Syncing", "Hämtar fakturor", 8, 3, "2026-01-02 10:00" }, new object[] { id, status, message, max, value, lastRun });
        }

        [Fact]
        public void InitializeFillsTheDialogAndTheStatusColumnSortsByIcon()
        {
            File.WriteAllText(Path.Combine(_edison.Path, "obvator.conf"),
                "<configuration><company id=\"100\" paused=\"True\"><baltzar /></company><company id=\"200\"><baltzar /></company></configuration>");
            // 100's last run has a warning; 200's last run is clean.
            File.WriteAllText(JobLog.GetLogFilePathAndFilename("100", _edison.Path),
                "<SyncStart Time=\"2026-01-02 10:00:00\" />\n<Warning Time=\"2026-01-02 10:00:01\" />\n<SyncEnd Time=\"2026-01-02 10:00:02\" />\n");
            File.WriteAllText(JobLog.GetLogFilePathAndFilename("200", _edison.Path),
                "<SyncStart Time=\"2026-01-03 11:30:00\" />\n<SyncEnd Time=\"2026-01-03 11:30:02\" />\n");
            ObvatorSettings.EdisonPath = _edison.Path;

            using (var dialog = new MainDialog())
            {
                // The dialog has no view interface, so it is the view; its own presenter fills it.
                var flags = BindingFlags.NonPublic | BindingFlags.Instance;
                ((ServicePresenter)typeof(MainDialog).GetField("_presenter", flags).GetValue(dialog)).Initialize();
                var rows = (List<MainDialog.Configuration>)typeof(MainDialog).GetField("_configurations", flags).GetValue(dialog);

                Assert.Equal(new[] { "100", "200" }, rows.Select(r => r.ID));
                Assert.Equal(new[] { "Exempelbolaget AB", "Provföretaget AB" }, rows.Select(r => r.Foretag));
                Assert.Equal(new[] { "2026-01-02 10:00", "2026-01-03 11:30" }, rows.Select(r => r.LastRun));
                Assert.Equal(new[] { "Pause", "Success" }, rows.Select(r => r.StatusImageIndex));
                Assert.Contains("problem", rows[0].Resultat);
                Assert.Equal("", rows[1].Resultat);

                // A click on the status column (the first) puts the higher-ranked Success before Pause.
                var list = (ObjectListView)typeof(MainDialog).GetField("objectListView1", flags).GetValue(dialog);
                var handle = list.Handle;   // Mono's ListView sorts only once it has its window
                typeof(MainDialog).GetMethod("ColumnClick", flags).Invoke(dialog, new object[] { null, new ColumnClickEventArgs(0) });
                Assert.Equal(new[] { "200", "100" }, list.Items.Cast<OLVListItem>().Select(i => ((MainDialog.Configuration)i.RowObject).ID));
            }
        }
    }
}
