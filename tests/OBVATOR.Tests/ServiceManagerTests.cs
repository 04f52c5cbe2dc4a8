using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using OBVATOR.Core;
using OBVATOR_Service_Manager;
using Xunit;

namespace OBVATOR.Tests
{
    public class ServiceManagerTests : IDisposable
    {
        readonly string _dir = Path.Combine(Path.GetTempPath(), "obvator-sm-" + Guid.NewGuid().ToString("N"));
        readonly string _oldEdisonPath = ObvatorSettings.EdisonPath;

        public ServiceManagerTests()
        {
            // A copy of the sample Edison folder, since obvator.conf and the job logs are written into it.
            var sample = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/Edison/sample"));
            foreach (var file in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
            {
                var target = _dir + file.Substring(sample.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }

        public void Dispose()
        {
            ObvatorSettings.EdisonPath = _oldEdisonPath;
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void StatusFileIsReadAndNoFileMeansNoCompany()
        {
            var statusFile = new StatusFile(_dir);
            statusFile.ReadStatus(out var id, out _, out _, out var max, out _, out _);
            Assert.Null(id);
            Assert.Equal(0, max);

            File.WriteAllLines(Path.Combine(_dir, "obvator.status"), new[] { "2", "Syncing", "Hämtar fakturor", "8", "3", "2026-01-02 10:00" });
            statusFile.ReadStatus(out id, out var status, out var message, out max, out var value, out var lastRun);
            Assert.Equal(new object[] { "2", "Syncing", "Hämtar fakturor", 8, 3, "2026-01-02 10:00" }, new object[] { id, status, message, max, value, lastRun });
        }

        [Fact]
        public void InitializeFillsTheDialogFromObvatorConfAndTheJobLogs()
        {
            var companies = File.ReadAllLines(Path.Combine(_dir, "FORETAG.EXD")).Take(2).Select(l => l.Split(';')).ToList();
            string a = companies[0][0], b = companies[1][0];
            File.WriteAllText(Path.Combine(_dir, "obvator.conf"),
                $"<configuration><company id=\"{a}\" paused=\"True\"><baltzar /></company><company id=\"{b}\" paused=\"False\"><baltzar /></company></configuration>");
            // a's last run has a warning; b's last run is clean.
            File.WriteAllText(JobLog.GetLogFilePathAndFilename(a, _dir),
                "<SyncStart Time=\"2026-01-02 10:00:00\" />\n<Warning Time=\"2026-01-02 10:00:01\" />\n<SyncEnd Time=\"2026-01-02 10:00:02\" />\n");
            File.WriteAllText(JobLog.GetLogFilePathAndFilename(b, _dir),
                "<SyncStart Time=\"2026-01-03 11:30:00\" />\n<SyncEnd Time=\"2026-01-03 11:30:02\" />\n");
            ObvatorSettings.EdisonPath = _dir;

            using (var dialog = new MainDialog())
            {
                // The dialog has no view interface, so it is the view; its own presenter fills it.
                var flags = BindingFlags.NonPublic | BindingFlags.Instance;
                ((ServicePresenter)typeof(MainDialog).GetField("_presenter", flags).GetValue(dialog)).Initialize();
                var rows = (List<MainDialog.Configuration>)typeof(MainDialog).GetField("_configurations", flags).GetValue(dialog);

                Assert.Equal(new[] { a, b }, rows.Select(r => r.ID));
                Assert.Equal(companies.Select(c => c[1]), rows.Select(r => r.Foretag));
                Assert.Equal(new[] { "2026-01-02 10:00", "2026-01-03 11:30" }, rows.Select(r => r.LastRun));
                Assert.Equal(new[] { "Pause", "Success" }, rows.Select(r => r.StatusImageIndex));
                Assert.Equal(new[] { "Pausad", "Aktiv" }, rows.Select(r => r.PausePlay));
                Assert.Contains("problem", rows[0].Resultat);
                Assert.Equal("", rows[1].Resultat);
            }
        }
    }
}
