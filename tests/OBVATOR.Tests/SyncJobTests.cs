using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Edison.Model;
using log4net;
using OBVATOR.Core;
using Xunit;

namespace OBVATOR.Tests
{
    /// <summary>
    /// A sync job as the programs run it: MainPresenter, Configurator, Job and PaletteFactory with the
    /// real WCF client against the Palette stand-in, on a copy of the sample Edison folder.
    /// </summary>
    public class SyncJobTests : IDisposable
    {
        readonly SampleFolder _edison = new SampleFolder();
        readonly PaletteStandIn _palette = new PaletteStandIn();
        readonly SettingsBackup _settings = new SettingsBackup();

        public void Dispose()
        {
            _settings.Dispose();
            _palette.Dispose();
            _edison.Dispose();
        }

        [Fact]
        public void SyncSendsMasterDataSavesQueuedInvoiceAndSendsItsReceipt()
        {
            // Set before the jobs are written and the presenter is made, so all of them use the
            // folder copy.
            ObvatorSettings.EdisonPath = _edison.Path;
            _edison.WriteJobs(_palette.Url);

            var view = new RecordingView();
            var configurator = new Configurator(_edison.Path);
            var presenter = new MainPresenter(view, configurator, LogManager.GetLogger("OBVATOR"));
            // Initialized with the same configurator the presenter was built with.
            presenter.Initialize(configurator);
            var company = configurator.GetCompanyRepository().Get("100");
            try
            {
                // The lines right after read the view at once, so the test relies on StartJob
                // having finished the job when it returns.
                presenter.StartJob(company);
                // A damaged invoice is reported in the result, not as a failure to the view.
                Assert.True(view.Results.Single().HasDamagedInvoices);
                Assert.Empty(view.Failures);

                var received = _palette.Received;
                Assert.Equal(7, received.Elements("AccountItem").Count());
                Assert.Equal(3, received.Elements("SupplierItem").Count());
                // Receipts are keyed by invoice number; invoice 101 is expected with queue status
                // 1 and invoice 102 with status 2.
                var receipts = received.Elements("InvoiceReceiptItem").ToDictionary(r => (string)r.Element("InvoiceNo"), r => (string)r.Element("QueueStatus"));
                Assert.Equal("1", receipts["101"]);
                Assert.Equal("2", receipts["102"]);
                // The queued invoice is saved as a line in the company's supplier invoice
                // register.
                Assert.Contains(File.ReadAllLines(Path.Combine(_edison.Path, "100", "LEVFAKT.EXD")), l => l.StartsWith("F;2;2026-11-10;1A;1-101;"));
                var log = _edison.JobLog("100");
                Assert.Contains("<SyncStart", log);
                Assert.Contains("<SyncEnd", log);

                presenter.StartJob(company);
                // The second run finds nothing new, so its short result is the text for no
                // changes.
                Assert.Equal("Inga förändringar.", view.Results[1].ToShortString());
            }
            finally
            {
                // In finally so the presenter is disposed even when an assert fails.
                presenter.Dispose();
            }
        }

        /// <summary>
        /// Implements IMainView by keeping each reported result, and putting job failures, user
        /// warnings and halts into one Failures list; all other calls are ignored.
        /// </summary>
        class RecordingView : IMainView
        {
            public readonly List<IJobResult> Results = new List<IJobResult>();
            public readonly List<string> Failures = new List<string>();
            public void AddCompany(Company company, DateTime time, DateTime? lastRun, string lastResult, WorkStatus? status) { }
            public void StartingJob(Company company) { }
            public void JobStarted(Company company) { }
            public void JobFailed(Company company, string message, bool report) { Failures.Add(message); }
            public void JobStopped(Company company) { }
            public void ClearCompanies() { }
            public void SetNumberOfSteps(Company company, int numberOfSteps) { }
            public void PerformStep(Company company, string message) { }
            public void WarnUser(string message) { Failures.Add(message); }
            public void HaltApplication() { Failures.Add("halt"); }
            public void ReportResult(Company company, IJobResult result, bool showErrorReportMessageBox = false) { Results.Add(result); }
            public void UpdateStatus() { }
            public void UpdatePauseStatus(Company company) { }
            public void InitializeComplete() { }
            public void UpdateStartButtons() { }
            public void LogJobInfo(string msg) { }
        }
    }
}
