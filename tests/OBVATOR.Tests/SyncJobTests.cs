using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml.Linq;
using Edison.Model;
using log4net;
using OBVATOR.Core;
using OBVATOR.DraraRex.Palette;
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
        readonly string _paletteFile = Path.GetTempFileName();
        readonly string _oldEdisonPath = ObvatorSettings.EdisonPath;
        Process _palette;

        public void Dispose()
        {
            ObvatorSettings.EdisonPath = _oldEdisonPath;
            if (_palette != null && !_palette.HasExited) _palette.Kill();
            File.Delete(_paletteFile);
            _edison.Dispose();
        }

        string StartPalette()
        {
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "palette-sample.xml"), _paletteFile, true);
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _palette = Process.Start(new ProcessStartInfo("mono",
                $"\"{Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PaletteService.exe")}\" {port} \"{_paletteFile}\"")
            { UseShellExecute = false, RedirectStandardOutput = true });
            Assert.Contains("lyssnar", _palette.StandardOutput.ReadLine());
            return $"http://127.0.0.1:{port}/";
        }

        [Fact]
        public void SyncSendsMasterDataSavesQueuedInvoiceAndSendsItsReceipt()
        {
            // As the programs' XmlConfigurator does; an unconfigured log4net writes no job log.
            ((log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository()).Configured = true;
            var url = StartPalette();
            ObvatorSettings.EdisonPath = _edison.Path;
            var configuration = new Configuration();
            configuration.AddConfiguration(PaletteFactory.CreateSoapFactory(url, "BG2test", "100", "PALETTE", "edisonintegration", "hemligt")
                .GetCompanyConfiguration("100", false, false, 0));
            Configuration.SaveToDisk(Path.Combine(_edison.Path, "obvator.conf"), configuration);

            var view = new RecordingView();
            var configurator = new Configurator(_edison.Path);
            var presenter = new MainPresenter(view, configurator, LogManager.GetLogger("OBVATOR"));
            // As the console does: the presenter's error dialog leaves a WinForms context with no
            // message loop, where Mono's web service calls wait.
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            presenter.Initialize(configurator);
            var company = configurator.GetCompanyRepository().Get("100");
            try
            {
                presenter.StartJob(company);
                Assert.True(view.Results.Single().HasDamagedInvoices);
                Assert.Empty(view.Failures);

                var received = XDocument.Load(_paletteFile).Root.Element("Received");
                Assert.Equal(7, received.Elements("AccountItem").Count());
                Assert.Equal(3, received.Elements("SupplierItem").Count());
                var receipts = received.Elements("InvoiceReceiptItem").ToDictionary(r => (string)r.Element("InvoiceNo"), r => (string)r.Element("QueueStatus"));
                Assert.Equal("1", receipts["101"]);
                Assert.Equal("2", receipts["102"]);
                Assert.Contains(File.ReadAllLines(Path.Combine(_edison.Path, "100", "LEVFAKT.EXD")), l => l.StartsWith("F;2;2026-11-10;1A;1-101;"));
                var log = File.ReadAllText(JobLog.GetLogFilePathAndFilename("100", _edison.Path));
                Assert.Contains("<SyncStart", log);
                Assert.Contains("<SyncEnd", log);

                presenter.StartJob(company);
                Assert.Equal("Inga förändringar.", view.Results[1].ToShortString());
            }
            finally
            {
                presenter.Dispose();
            }
        }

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
