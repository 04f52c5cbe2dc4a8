/*
 * Tests the sync core directly, against a fresh copy of the sample folder per test. Private fakes
 * at the end of the class take the place of the writer, step listener, invoice-handling system,
 * job, configurator and view. Recorder turns every writer call into a string such as "+1500", so a
 * whole call sequence compares as one joined string. Fhs hands that writer out, supplies queued
 * invoices and records each outcome, while FakeJob, FakeConfigurator and NullView let
 * MainPresenter run its error counting and timed cycle without real jobs. Tests that change the
 * global ObvatorSettings wrap themselves in SettingsBackup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Edison.Model;
using Edison.Repositories.Potens;
using log4net;
using log4net.Appender;
using log4net.Config;
using OBVATOR.Core;
using OBVATOR.DraraRex.Palette;
using Xunit;

namespace OBVATOR.Tests
{
    /// <summary>
    /// The rules the sync jobs rest on: the diff, skipping unchanged registers, the invoice import's
    /// branches, the result texts, error muting, last status, obvator.conf, settings, lock file and
    /// processing history.
    /// </summary>
    public class CoreTests : IDisposable
    {
        readonly SampleFolder _edison = new SampleFolder();
        /// <summary>
        /// This is company 100 of the sample folder; the tests read and write its registers, logs
        /// and history under the folder named after its id.
        /// </summary>
        readonly Company _company = new Company("100", "Exempelbolaget AB");
        readonly ILog _log = LogManager.GetLogger(typeof(CoreTests));

        public void Dispose()
        {
            _edison.Dispose();
        }

        // MergeJoin: "2000:B" is key 2000 with a changed name; the writer does not send keys 9xxx.
        [Theory]
        [InlineData("1000 2000 3000 5000", "1500 2000:B 3000 4000 6000 9000", "-1000 +1500 ~2000 +4000 -5000 +6000 +9000 static", "Nya poster: 3, Uppdaterade: 1, Borttagna: 2")]
        [InlineData("1000 2000 3000", "1000", "-2000 -3000 static", "Nya poster: 0, Uppdaterade: 0, Borttagna: 2")]
        [InlineData("", "", "static", "Inga ändringar.")]
        public void MergeJoinReportsNewUpdatedAndRemovedIncludingTails(string snapshot, string current, string written, string counted)
        {
            // Each space-separated token becomes one account. A ":B" suffix sets the name to B and
            // the name is otherwise A, so "2000:B" against "2000" is the same key with a changed
            // name.
            Func<string, IEnumerable<IAccount>> accounts = s => s.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(k => (IAccount)new Account(k.Split(':')[0], k.Contains(":") ? k.Split(':')[1] : "A", "0", "0", "0"));
            var writer = new Recorder<IAccount>();
            var result = new JobResult();
            new MergeJoin<IAccount>().Join(accounts(snapshot), accounts(current), writer, result, ModelType.Account);
            // First row traced in key order: 1000 only old gives -1000, 1500 only new +1500, 2000
            // renamed ~2000, 3000 equal nothing, 4000 +4000 and 5000 -5000. The new tail then
            // gives +6000 +9000, followed by static. Four adds are written but only three are
            // counted, because Recorder.New returns false for 9000.
            Assert.Equal(written, string.Join(" ", writer));
            // The empty row still writes the static values but reports "Inga ändringar.".
            Assert.Equal(counted, result.ToShortString(ModelType.Account));
        }

        [Theory]
        [InlineData(false, false, "Timestamp matchade för KST (inga förändringar)", "")]
        [InlineData(true, false, "Digest matchade för KST (inga förändringar)", "")]
        [InlineData(true, true, "Synkroniserar KST - Klar.", "+40 static")]
        public void WorkPackageSkipsRegisterWhoseTimestampOrDigestMatchesSnapshot(bool touch, bool change, string lastStep, string written)
        {
            // A first run brings the snapshot up to date with the sample KST register, so the
            // second run starts from a match; this run's step list is discarded.
            _syncCostPools(new Steps());
            var file = Path.Combine(_edison.Path, "100", "KST.EXD");
            if (change) File.AppendAllText(file, "40;Inköp;0\n");
            // The first row changes nothing and stops at the timestamp check. The second moves
            // only the write time, so the digest must show the content unchanged. The third
            // appends record 40 and also moves the time.
            if (touch) File.SetLastWriteTimeUtc(file, DateTime.UtcNow.AddHours(1));

            var steps = new Steps();
            // A changed digest diffs against the snapshot, so only the added record is sent.
            Assert.Equal(written, string.Join(" ", _syncCostPools(steps)));
            // Last holds the final step message, which names the check that ended the register's
            // work.
            Assert.Equal(lastStep, steps.Last());
        }

        /// <summary>
        /// Runs the cost-pool register of company 100 once through a WorkPackage, reports its steps
        /// to the given list and returns the Recorder holding every writer call.
        /// </summary>
        Recorder<ICostPool> _syncCostPools(Steps steps)
        {
            var fhs = new Fhs { Writer = new Recorder<ICostPool>() };
            // The package reaches the writer only through fhs, which returns this same Recorder,
            // so the cast below reads back exactly what this run wrote.
            var package = new WorkPackage<ICostPool>(new SnapshotCompany(_company), _company, fhs, new CostPoolRepository(_edison.Path), false, _log, true);
            package.SetStepListener(steps);
            package.Work(new JobResult());
            return (Recorder<ICostPool>)fhs.Writer;
        }

        [Fact]
        public void InvoiceImportSavesValidInvoicesOnceAndReportsEachOutcome()
        {
            // The expectations treat this day as inside the active fiscal year and in an open
            // period.
            var march = new DateTime(2026, 3, 2);
            var fhs = new Fhs();
            fhs.Queue.AddRange(new[]
            {
                _invoice("1-1", new DateTime(2027, 1, 10)),                   // outside the fiscal year
                _invoice("1-2", new DateTime(2026, 1, 15)),                   // locked period
                _invoice("1-3", march, codingDate: new DateTime(2026, 1, 20)), // coding in a locked period
                _invoice("1-4", march), _invoice("1-4", march),               // saved, then already in Edison
                _invoice("1-5", march, supplierInvoiceId: "75001"),           // warning: number used by LA 1
                _invoice("1-5", march, supplierInvoiceId: "75001"),           // warning again, then already in Edison
                _invoice("1-6", march, account: "6991"),                      // error: blocked account
            });
            var result = new JobResult();
            var behi = new BeHiLogger(_edison.Path, _company, new FiscalYearRepository(_edison.Path), _log);
            var package = new InvoiceWorkPackage(fhs, new InvoiceRepository(_edison.Path, true), _company,
                new InvoiceValidator(new InvoiceRepository(_edison.Path, true)), new PeriodLockChecker(_edison.Path), _log, behi, true)
            {
                // The package checks invoice dates against this year. An invoice dated in a later
                // year is reported through InvoiceDateOutsideFiscalYear and counted as a future
                // invoice.
                FiscalYear = new FiscalYearRepository(_edison.Path).GetFirstActiveYear(_company)
            };
            package.Work(result);

            // Every queued invoice gets exactly one report. The duplicates of 1-4 and 1-5 are
            // reported ok again, so a repeat is not treated as a failure.
            Assert.Equal(new[] { "utanför 1-1", "fel 1-2", "fel 1-3", "ok 1-4", "ok 1-4", "ok 1-5", "ok 1-5", "fel 1-6" }, fhs.Reports);
            // Only two invoices are saved, with booking numbers 2 and 3 after the sample's
            // existing booking 1, whose external id is empty; the duplicates add nothing.
            Assert.Equal(new[] { "1 ", "2 1-4", "3 1-5" },
                new InvoiceRepository(_edison.Path, false).GetAll(_company).Select(i => i.BookingNumber + " " + i.ExternalId));
            // Nya poster counts the two saved invoices, not the eight queued.
            Assert.Equal("Nya poster: 2, Uppdaterade: 0, Borttagna: 0", result.ToShortString(ModelType.Invoice));
            var report = result.ToString();
            // The two warnings come from the two 1-5 invoices, and the three failures are 1-2, 1-3
            // and 1-6. The one out-of-year invoice is 1-1.
            Assert.Contains("2 varningar inträffade:", report);
            Assert.Contains("3 fakturor kunde inte överföras pga fel.", report);
            Assert.Contains("1 faktura har fakturadatum utanför", report);
            // BeHiLogger: time;year;user@domain;machine;domain;object type+action+context;text;
            var history = File.ReadAllLines(Path.Combine(_edison.Path, "100", "2026", "behand.log"));
            // The history holds one line per saved invoice. The second line records the
            // registration of booking LA:3 in the semicolon layout described above, ending with a
            // semicolon.
            Assert.Equal(2, history.Length);
            Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d;2026-01-01 - 2026-12-31;[^;]+@[^;]*;[^;]+;[^;]*;1200105;Registrering av faktura LA:3 - Kontorsvaror AB;$", history[1]);
        }

        /// <summary>
        /// Builds one invoice of 500 from supplier 1A, with a single coding of the full amount on
        /// the given account, dated at codingDate or else at the invoice date. The supplier invoice
        /// number defaults to "F" plus the external id, so invoices share a number only when one is
        /// passed in.
        /// </summary>
        Invoice _invoice(string externalId, DateTime date, DateTime? codingDate = null, string account = "6110", string supplierInvoiceId = null)
        {
            var invoice = new Invoice(null, LedgerSeries.Leverantorsfakturor, date, 500m, 500m, "SEK", new SupplierRepository(_edison.Path).Get(_company, "1A"),
                externalId, date.AddDays(30), supplierInvoiceId ?? "F" + externalId, "", true, "ABC", false, null);
            invoice.AccountCodings = new List<IAccountCoding>
            {
                new AccountCoding(new AccountRepository(_edison.Path).Get(_company, account), 500m, 500m, codingDate ?? date, "", null, null)
            };
            invoice.BalanceAccountCodings();
            return invoice;
        }

        // a = added, w = warning, d = damaged invoice, f = invoice outside the year, e = error
        [Theory]
        [InlineData("", "Inga förändringar.")]
        [InlineData("a", "Synkronisering genomförd utan fel.")]
        [InlineData("aw", "Synkronisering genomförd med varningar")]
        [InlineData("d", "Synkronisering genomförd med fel.")]
        [InlineData("e", "Synkronisering genomförd med fel.")]
        [InlineData("fw", "Synkronisering genomförd med fel och varningar")]
        public void JobResultShortStringNamesTheWorstOutcome(string events, string expected)
        {
            // Each letter adds one event, so the rows show the precedence. An error, a damaged
            // invoice or an out-of-year invoice gives "med fel", and warnings alone give "med
            // varningar". An out-of-year invoice together with a warning gives "med fel och
            // varningar".
            var result = new JobResult();
            if (events.Contains("a")) result.Add(ModelType.Supplier);
            if (events.Contains("w")) result.Warning("varning");
            if (events.Contains("d")) result.Damaged("skadad");
            if (events.Contains("f")) result.AddFutureInvoice();
            if (events.Contains("e")) result.Error("fel");
            Assert.Equal(expected, result.ToShortString());
        }

        [Fact]
        public void JobResultReportListsCountsAndFirstLinesAndSendsLongListsToTheLog()
        {
            // The full report of an empty result reads "Inga ändringar.", unlike the short
            // string's "Inga förändringar.".
            Assert.Equal("Inga ändringar.", new JobResult().ToString());
            var result = new JobResult();
            result.Add(ModelType.Account);
            result.Update(ModelType.Account);
            result.Update(ModelType.Account);
            result.Add(ModelType.Period); // counted, not reported
            result.Add(ModelType.Invoice);
            result.Error("Anslutningen bröts" + Environment.NewLine + "Stacktrace");
            // With sixteen warnings the list is left out of the report, which gives only the count
            // and a pointer to the log.
            for (var i = 0; i < 16; i++) result.Warning("varning " + i);
            result.Damaged("Faktura 1-2 ignorerades.");
            result.AddFutureInvoice();
            result.AddFutureInvoice();
            // The error shows only its first line, without the stack trace, and the update line
            // keeps a trailing space. Each section ends with an empty line and the report with a
            // final newline, hence the two trailing empty strings.
            Assert.Equal(string.Join(Environment.NewLine,
                "Överfört 1 konto.", "Uppdaterat 2 konton. ", "Överfört 1 faktura.", "",
                "1 fel inträffade:", "Anslutningen bröts", "",
                "16 varningar inträffade:", "Se loggen för detaljerad information.", "",
                "1 faktura kunde inte överföras pga fel.", "Faktura 1-2 ignorerades.", "",
                "2 fakturor har fakturadatum utanför", "det räkenskapsår som är aktivt i Edison.", "", ""), result.ToString());
        }

        [Fact]
        public void RepeatedFailuresCountUpMuteOnTheFourthAndACleanRunResets()
        {
            // The presenter reads the global EdisonPath and stores counts and mute state in
            // obvator.conf, so the settings are restored afterwards.
            using (new SettingsBackup())
            {
                ObvatorSettings.EdisonPath = _edison.Path;
                var conf = Path.Combine(_edison.Path, "obvator.conf");
                var configuration = new Configuration();
                configuration.AddConfiguration(new CompanyConfiguration("100", false, false, 0, _palette("100")));
                Configuration.SaveToDisk(conf, configuration);
                MemoryAppender events;
                // FakeJob fails every run until Fails is cleared, so each StartJob adds one
                // successive error.
                var job = new FakeJob { Log = _memoryLog(out events) };
                var configurator = new FakeConfigurator(_edison.Path, job);
                var presenter = new MainPresenter(new NullView(), configurator, job.Log);
                try
                {
                    presenter.Initialize(configurator);
                    // Reads as the count, plus " tyst" once muted, for example "4 tyst".
                    Func<string> state = () => presenter.GetSuccessiveErrorCount(_company) + (presenter.GetCompanyIsMuted(_company) ? " tyst" : "");
                    var states = new List<string>();
                    for (var run = 0; run < 5; run++)
                    {
                        presenter.StartJob(_company);
                        states.Add(state());
                    }
                    // The count stops at 4. The fifth failure neither raises it nor logs the mute
                    // message again, as the single matching event shows.
                    Assert.Equal(new[] { "1", "2", "3", "4 tyst", "4 tyst" }, states);
                    Assert.Single(events.GetEvents(), e => e.RenderedMessage == "Felrapporteringen via mail har tystats tills vidare.");
                    // Count and mute flag are written back to obvator.conf, not only held in
                    // memory.
                    var saved = Configuration.LoadFromDisk(conf)["100"];
                    Assert.Equal((4, true), (saved.SuccessiveErrorCount, saved.Muted));

                    // A timed cycle runs the muted company through to its end without mailing its errors.
                    ObvatorSettings.SMTPServer = "127.0.0.1";
                    // With a server and a recipient set, only the mute keeps the cycle from
                    // mailing the company's errors.
                    ObvatorSettings.ListErrorReportMailAddresses = new List<string> { "ekonomi@127.0.0.1" };
                    var repositories = configurator.Repositories;
                    // Each job start calls StopJob. The wait passes once GetCompanyRepository has
                    // been called twice more, and fails after 30 seconds.
                    job.Started = presenter.StopJob;
                    presenter.StartAutoSync(true);
                    Assert.True(System.Threading.SpinWait.SpinUntil(() => configurator.Repositories == repositories + 2, 30000));
                    // Cleared so the manual run below is not stopped.
                    job.Started = null;

                    job.Fails = false;
                    presenter.StartJob(_company);
                    // One clean run sets the count back to 0 and also lifts the mute, since no "
                    // tyst" follows.
                    Assert.Equal("0", state());
                }
                finally
                {
                    presenter.Dispose();
                }
            }
        }

        /// <summary>
        /// Job-log lines in the order a run writes them. Each constant ends in a newline so the
        /// rows can concatenate them into whole logs.
        /// </summary>
        const string Earlier = "<SyncStart Time=\"2026-01-01 09:00:00.000\" Text=\"Start\" />\n";
        const string Start = "<SyncStart Time=\"2026-01-02 10:00:00.000\" Text=\"Start\" />\n<Info Time=\"2026-01-02 10:00:01.000\" Text=\"Synkroniserar KONTO\" />\n";
        const string Warn = "<Warning Time=\"2026-01-02 10:00:02.000\" Text=\"varning\" />\n";
        const string Err = "<Error Time=\"2026-01-02 10:00:03.000\" Text=\"fel\" />\n";
        const string End = "<SyncEnd Time=\"2026-01-02 10:00:04.000\" Text=\"Slut\" />\n";

        [Theory]
        [InlineData(Start, WorkStatus.Error, "Synkroniseringen avbröts innan den kunde slutföras.")]
        [InlineData(Start + Warn + End, WorkStatus.Warning, "Det kan eventuellt ha uppstått problem vid senaste synkroniseringen. Mer information finns i loggen.")]
        [InlineData(Start + Err + Warn + End, WorkStatus.Error, "Synkroniseringen resulterade i fel. Mer information finns i loggen.")]
        [InlineData(Earlier + Err + End + Start + End, WorkStatus.Success, "")]
        [InlineData(null, WorkStatus.Warning, "Det gick inte att hämta information om senaste synkroniseringen. Titta i loggen efter fel.")]
        public void LastStatusIsReadFromTheLastRunInTheLog(string log, WorkStatus expected, string text)
        {
            var file = Path.Combine(_edison.Path, "100", "100.ewil");
            if (log != null) File.WriteAllText(file, log);
            DateTime? lastRun;
            string resultText;
            WorkStatus? status;
            // The last SyncStart marks the last run: its time becomes lastRun, and only the lines
            // after it decide the status. A start with no SyncEnd counts as a cut-short run, an
            // error outranks a warning, and the earlier failed run in the fourth row is ignored. A
            // missing file gives no lastRun and a warning.
            MainPresenter.GetLastStatus(file, out lastRun, out resultText, out status);
            // status is non-null in every row, the missing file included.
            Assert.Equal((log == null ? (DateTime?)null : new DateTime(2026, 1, 2, 10, 0, 0), expected, text), (lastRun, status.Value, resultText));
        }

        [Fact]
        public void ConfigurationRoundTripsAndDropsCompaniesUnknownToEdison()
        {
            using (new SettingsBackup())
            {
                ObvatorSettings.EdisonPath = _edison.Path;
                var conf = Path.Combine(_edison.Path, "obvator.conf");
                // A missing obvator.conf loads as an empty configuration rather than failing.
                Assert.Empty(Configuration.LoadFromDisk(conf).Companies);
                var configuration = new Configuration();
                configuration.AddConfiguration(new CompanyConfiguration("999", false, false, 0, _palette("999")));
                configuration.AddConfiguration(new CompanyConfiguration("100", true, true, 3, _palette("100")));
                Configuration.SaveToDisk(conf, configuration);

                // Company 999 is unknown to the sample folder and is dropped on load. After the
                // save and the load, the file no longer mentions it.
                var loaded = Assert.Single(Configuration.LoadFromDisk(conf).Companies);
                Assert.Equal(("100", true, true, 3), (loaded.CompanyId, loaded.Paused, loaded.Muted, loaded.SuccessiveErrorCount));
                Assert.DoesNotContain("999", File.ReadAllText(conf));
            }
        }

        [Fact]
        public void LogOverItsSizeLimitKeepsItsNewestLinesAsWritten()
        {
            var file = JobLog.GetLogFilePathAndFilename("100", _edison.Path);
            var line = "<Info Time=\"2026-01-02 10:00:01\" Text=\"Överfört 1+1 konto till Åre\" />";
            // Writes one copy of the line more than fits in 75,000,000 bytes, so the file is over
            // the limit even before counting line breaks. With a 70-byte line that is 75000000 /
            // 70 + 1 = 1,071,429 lines.
            File.WriteAllLines(file, Enumerable.Repeat(line, 75000000 / System.Text.Encoding.Default.GetByteCount(line) + 1), System.Text.Encoding.Default);
            JobLog.CreateJobLog(_company, _edison.Path);
            Assert.InRange(new FileInfo(file).Length, 1, 75000000);
            // Only whole copies of the line remain, because a line cut in the middle or re-encoded
            // would show up as a second distinct line.
            Assert.Equal(new[] { line }, File.ReadLines(file, System.Text.Encoding.Default).Distinct());
        }

        [Fact]
        public void SettingsFallBackToDefaultsAndKeepWhatIsSet()
        {
            using (new SettingsBackup())
            {
                // With the settings file gone, every property returns its default.
                SettingsBackup.Delete();
                Assert.Equal((5, false, false, false, false, "", "", ""), (ObvatorSettings.SyncInterval, ObvatorSettings.DetailedLogging,
                    ObvatorSettings.NightDisable, ObvatorSettings.UseSSL, ObvatorSettings.SuccessMail, ObvatorSettings.SMTPServer,
                    ObvatorSettings.SMTPSender, ObvatorSettings.EdisonPath));
                Assert.Empty(ObvatorSettings.ListErrorReportMailAddresses);

                // The file holds "5m" and "ja"; the properties still read 5 and false.
                File.WriteAllText(SettingsBackup.File, "<settings><syncInterval value=\"5m\" /><UseSSL value=\"ja\" /></settings>");
                Assert.Equal((5, false), (ObvatorSettings.SyncInterval, ObvatorSettings.UseSSL));

                ObvatorSettings.SyncInterval = 15;
                ObvatorSettings.ListErrorReportMailAddresses = new List<string> { "a@127.0.0.1", "b@127.0.0.1" };
                // Setting the list replaces it, so only the second list remains.
                ObvatorSettings.ListErrorReportMailAddresses = new List<string> { "c@127.0.0.1" };
                Assert.Equal(15, ObvatorSettings.SyncInterval);
                Assert.Equal(new[] { "c@127.0.0.1" }, ObvatorSettings.ListErrorReportMailAddresses);
            }
        }

        [Fact]
        public void IniFileGivesOneConfigurationPerCompanyAndStopsAtAnUnknownSystem()
        {
            var ini = Path.Combine(_edison.Path, "OBVATOR.INI");
            // The INI is copied into the sample folder so the append below changes only the copy.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OBVATOR.INI"), ini);
            Assert.Equal(new[] { "100", "200" }, new IniConverter(ini).Read().Select(c => c.CompanyId));

            File.AppendAllText(ini, "\n[Okänt AB]\nSystem=Okänt\nFöretagsID=300\n");
            var read = new List<string>();
            // Read yields lazily. The two known companies arrive before the unknown System ends
            // the enumeration with an ApplicationException, as the count of 2 shows.
            var e = Assert.Throws<ApplicationException>(() => { foreach (var c in new IniConverter(ini).Read()) read.Add(c.CompanyId); });
            Assert.Equal(("Couldn't read OBVATOR.INI!", 2), (e.Message, read.Count));
        }

        [Fact]
        public void AddInvoiceWorkPackageQueuesItsTestInvoiceInPalette()
        {
            using (var palette = new PaletteStandIn())
            {
                var configurator = new Configurator(_edison.Path);
                // As Configurator registers it beside the job of the company's configuration.
                configurator.GetJob(_company, _palette("100", palette.Url).GetCompanyConfiguration("100", false, false, 0), false, true);
                StructureMap.ObjectFactory.GetInstance<AddInvoiceWorkPackage>().Work(new JobResult());

                var queue = XDocument.Load(palette.File).Root.Elements("Company").Single(c => (string)c.Attribute("id") == "BG2test");
                Assert.Contains(queue.Elements("InvoiceItem"), i => (string)i.Element("InvoiceNo") == "120");
                Assert.DoesNotContain(palette.Received.Elements("InvoiceReceiptItem"), r => (string)r.Element("InvoiceNo") == "120");
            }
            // With Palette gone the insert fails, and the job result says so.
            var result = new JobResult();
            StructureMap.ObjectFactory.GetInstance<AddInvoiceWorkPackage>().Work(result);
            Assert.True(result.HasErrors);
        }

        [Fact]
        public void LockFileAdmitsOneHolderAtATime()
        {
            var path = Path.Combine(_edison.Path, "obvator.lock");
            using (var first = new LockFile(path, _log))
            using (var second = new LockFile(path, _log))
            {
                // Lock takes the file, and the second holder's TryLock then returns false rather
                // than waiting or throwing. Unlock deletes the file, after which the second holder
                // can take it.
                first.Lock();
                Assert.False(second.TryLock());
                first.Unlock();
                Assert.False(File.Exists(path));
                Assert.True(second.TryLock());
            }
            // Locking in a folder that does not exist throws LockFailedException rather than
            // creating the folder.
            var e = Assert.Throws<LockFailedException>(() => new LockFile(Path.Combine(_edison.Path, "saknas", "obvator.lock"), _log).Lock());
            Assert.StartsWith("Kan inte hitta katalogen.", e.Message);
        }

        /// <summary>
        /// Gives a SOAP configuration for the given company with Palette company BG2test. Callers
        /// that omit url send nothing over it.
        /// </summary>
        static PaletteFactory _palette(string companyId, string url = "http://127.0.0.1:8080/")
        {
            return PaletteFactory.CreateSoapFactory(url, "BG2test", companyId, "PALETTE", "edisonintegration", "hemligt");
        }

        static ILog _memoryLog(out MemoryAppender appender)
        {
            // The repository gets a fresh random name, so this MemoryAppender sees only the events
            // logged through it.
            var repository = LogManager.CreateRepository(Guid.NewGuid().ToString("N"));
            appender = new MemoryAppender();
            BasicConfigurator.Configure(repository, appender);
            return LogManager.GetLogger(repository.Name, "jobb");
        }

        class Recorder<T> : List<string>, IDifferenceWriter<T> where T : IAmMatchable
        {
            /// <summary>
            /// New returns false for keys starting with 9, which the join takes as not written, so
            /// those keys are recorded but not counted as new.
            /// </summary>
            public bool New(T newValue, IJobResult jobResult) { Add("+" + newValue.Key); return !newValue.Key.StartsWith("9"); }
            public bool Updated(T oldValue, T newValue, IJobResult jobResult) { Add("~" + newValue.Key); return true; }
            public bool Removed(T oldValue, IJobResult jobResult) { Add("-" + oldValue.Key); return true; }
            public void WriteStaticValues() { Add("static"); }
            public bool IsNullWriter() { return false; }
        }

        class Steps : List<string>, IStepListener
        {
            public void Step(Company company, string message) { Add(message); }
            /// <summary>
            /// Only message steps are recorded; a plain progress step adds nothing.
            /// </summary>
            public void Step(Company company) { }
        }

        /// <summary>
        /// The invoice-handling system: hands out the writer, queues invoices and records the replies.
        /// </summary>
        class Fhs : IFHSFactory, IFHSRepository, IFHSStatusReporter
        {
            public object Writer;
            public readonly List<IInvoice> Queue = new List<IInvoice>();
            public readonly List<string> Reports = new List<string>();

            /// <summary>
            /// Always hands out the one Writer object, cast to the requested type; the update flag
            /// is ignored.
            /// </summary>
            public IDifferenceWriter<T> GetDifferenceWriter<T>(bool update) { return (IDifferenceWriter<T>)Writer; }
            /// <summary>
            /// Both return this object, so queued invoices and outcome reports live together in
            /// Fhs.
            /// </summary>
            public IFHSRepository GetRALTAVEXRepository(bool update) { return this; }
            public IFHSStatusReporter GetRALTAVEXStatusReporter(bool update) { return this; }
            public IEnumerable<IInvoice> GetInvoicesInQueue(IJobResult jobResult) { return Queue; }
            public void InvoiceSuccess(IInvoice invoice) { Reports.Add("ok " + invoice.ExternalId); }
            public void InvoiceFailed(IInvoice invoice, string message) { Reports.Add("fel " + invoice.ExternalId); }
            public void InvoiceDateOutsideFiscalYear(IInvoice invoice, string message) { Reports.Add("utanför " + invoice.ExternalId); }
            public void LockFailed(IInvoice invoice, string message) { Reports.Add("låst " + invoice.ExternalId); }
            /// <summary>
            /// Members the tests must not reach throw, so an unexpected call fails the test.
            /// </summary>
            public CompanyConfiguration GetCompanyConfiguration(string edisonCompanyId, bool paused, bool muted, int successiveErrorCount) => throw new NotSupportedException();
            public void SaveTo(XmlWriter xmlWriter) => throw new NotSupportedException();
            public string GetUrl() => throw new NotSupportedException();
            public string GetRALTAVEXCompanyId() => throw new NotSupportedException();
            public RALTAVEXType GetRALTAVEXType() => throw new NotSupportedException();
            public string GetDatabase() => throw new NotSupportedException();
            public string GetUsername() => throw new NotSupportedException();
            public string GetPassword() => throw new NotSupportedException();
            public void InsertInvoice() => throw new NotSupportedException();
            public string GetPaletteVersion() => throw new NotSupportedException();
            public void CheckConnection() => throw new NotSupportedException();
        }

        class FakeJob : IJob
        {
            /// <summary>
            /// True by default, so every run fails until a test clears it.
            /// </summary>
            public bool Fails = true;
            public FiscalYear FiscalYear { set { } }
            public bool IsStarted => false;
            public ILog Log { get; set; }
            public IJobResult JobResult { get; private set; }
            public int NumberOfSteps => 1;

            /// <summary>
            /// Invoked at the start of every Start, before the result is made; the timed-cycle test
            /// uses it to stop the job from inside.
            /// </summary>
            public Action Started;

            public IJobResult Start()
            {
                Started?.Invoke();
                JobResult = new JobResult();
                if (Fails) JobResult.Error("Palette svarar inte");
                return JobResult;
            }

            public void SetStepListener(IStepListener stepListener) { }
            public void Stop() { }
            public void TransferBaseData() { }
            public void TransferPayments() { }
            public void WriteSyncStartToLog(string foretagsnamn) { }
            public void WriteSyncEndToLog() { }
        }

        class FakeConfigurator : IConfigurator
        {
            readonly IJob _job;

            public FakeConfigurator(string databasePath, IJob job)
            {
                DatabasePath = databasePath;
                _job = job;
            }

            /// <summary>
            /// Counts GetCompanyRepository calls; the timed-cycle test waits on this count to see
            /// the cycle move on.
            /// </summary>
            public int Repositories;
            public string DatabasePath { get; }
            public ICompanyRepository GetCompanyRepository() { Repositories++; return new CompanyRepository(DatabasePath); }
            public IFiscalYearRepository GetFiscalYearRepository() { return new FiscalYearRepository(DatabasePath); }
            public ActiveYearPicker GetActiveYearPicker(Company company) { return new ActiveYearPicker(company, GetFiscalYearRepository()); }
            /// <summary>
            /// Whatever company or flags are asked for, the same FakeJob comes back, so its Fails
            /// and Started settings govern every run.
            /// </summary>
            public IJob GetJob(Company company, CompanyConfiguration companyConfiguration, bool fullSync, bool update) { return _job; }
            public IRepository<T> GetRepository<T>(Company company, bool update) => throw new NotSupportedException();
        }

        /// <summary>
        /// Every view call is a no-op, so MainPresenter runs with no window behind it.
        /// </summary>
        class NullView : IMainView
        {
            public void AddCompany(Company company, DateTime time, DateTime? lastRun, string lastResult, WorkStatus? status) { }
            public void StartingJob(Company company) { }
            public void JobStarted(Company company) { }
            public void JobFailed(Company company, string message, bool report) { }
            public void JobStopped(Company company) { }
            public void ClearCompanies() { }
            public void SetNumberOfSteps(Company company, int numberOfSteps) { }
            public void PerformStep(Company company, string message) { }
            public void WarnUser(string message) { }
            public void HaltApplication() { }
            public void ReportResult(Company company, IJobResult result, bool showErrorReportMessageBox = false) { }
            public void UpdateStatus() { }
            public void UpdatePauseStatus(Company company) { }
            public void InitializeComplete() { }
            public void UpdateStartButtons() { }
            public void LogJobInfo(string msg) { }
        }
    }
}
