/*
 * Runs the console program end to end by calling Program.Main with argument arrays against a
 * throwaway copy of the sample folder. Console.Out and Console.Error are swapped for string
 * writers so the output can be compared line by line. Xunit builds a new instance for each test,
 * so every test gets its own SampleFolder and SettingsBackup. Dispose restores the console streams
 * before releasing both. Syncing tests write jobs that point at a PaletteStandIn and then inspect
 * the XML it received.
 */
using System;
using System.IO;
using System.Linq;
using OBVATOR.Console;
using Xunit;

namespace OBVATOR.Tests
{
    /// <summary>
    /// The console program through Program.Main on a copy of the sample folder: its help, the test run,
    /// --all, --force and the OBVATOR&gt; prompt.
    /// </summary>
    public class ConsoleTests : IDisposable
    {
        readonly SampleFolder _edison = new SampleFolder();
        readonly SettingsBackup _settings = new SettingsBackup();
        readonly StringWriter _output = new StringWriter();
        readonly StringWriter _errors = new StringWriter();
        /// <summary>
        /// These are captured when the test instance is built, before the constructor swaps the
        /// streams, so Dispose can put the real console back. Console is process-wide, so leaving
        /// the StringWriters in place would swallow later tests' output.
        /// </summary>
        readonly TextWriter _oldOut = System.Console.Out;
        readonly TextWriter _oldError = System.Console.Error;
        readonly TextReader _oldIn = System.Console.In;

        public ConsoleTests()
        {
            System.Console.SetOut(_output);
            System.Console.SetError(_errors);
        }

        public void Dispose()
        {
            System.Console.SetOut(_oldOut);
            System.Console.SetError(_oldError);
            // This is restored in every test, although only the prompt test replaces it, so an
            // exhausted StringReader never carries over to the next test.
            System.Console.SetIn(_oldIn);
            _settings.Dispose();
            _edison.Dispose();
        }

        [Fact]
        public void WithoutDbPathItPrintsTheHelpAndFails()
        {
            // Without --dbpath, Main returns -1. The usage text naming the missing option goes to
            // standard error, not standard output.
            Assert.Equal(-1, Program.Main("--companyid", "100"));
            Assert.Contains("Required. Path to Edison database", _errors.ToString());
        }

        [Fact]
        public void TestRunLoadsEveryCompanyThroughTheNullConnectionAndUnknownCompanyFails()
        {
            // Both calls write to the same captured output, so the expected lines accumulate. The
            // test run gives two lines and a blank per sample company, then 999 adds its message
            // and a blank. The final empty element comes from the trailing newline once '\r' is
            // removed.
            Assert.Equal(0, Program.Main("--dbpath", _edison.Path, "--test"));
            Assert.Equal(-1, Program.Main("--dbpath", _edison.Path, "-c", "999"));
            Assert.Equal(new[]
            {
                "Startar test av företag 100 - Exempelbolaget AB", "Hämtade 1 fakturor utan problem.", "",
                "Startar test av företag 200 - Provföretaget AB", "Hämtade 1 fakturor utan problem.", "",
                "The company 999 cannot be found.", ""
            }, _output.ToString().Replace("\r", "").Split('\n'));
        }

        [Fact]
        public void AllRunsEveryJobOfObvatorConf()
        {
            using (var palette = new PaletteStandIn())
            {
                _edison.WriteJobs(palette.Url);
                Assert.Equal(0, Program.Main("--dbpath", _edison.Path, "--all"));
                Assert.Equal(new[] { "BG2test", "P100" }, palette.Received.Elements("AccountItem").Select(a => (string)a.Element("Company")).Distinct());
            }
            // A folder that can't be locked halts the run, which fails.
            Assert.Equal(-1, Program.Main("--dbpath", Path.Combine(_edison.Path, "saknas"), "--all"));
        }

        [Fact]
        public void ForceResendsTheWholeRegistersOfThatCompanyOnly()
        {
            using (var palette = new PaletteStandIn())
            {
                _edison.WriteJobs(palette.Url);
                _edison.Snapshot("200");
                // The expected count is the number of non-empty lines in company 200's account
                // register. So every account of 200 must arrive as a P100 item, even though the
                // snapshot shows no change.
                Assert.Equal(0, Program.Main("--dbpath", _edison.Path, "-c", "200", "-f"));
                // The snapshot matches, so only a full sync sends 200's accounts; 100 is not run.
                Assert.Equal(File.ReadAllLines(Path.Combine(_edison.Path, "200", "KONTO.EXD")).Count(l => l != ""),
                    palette.Received.Elements("AccountItem").Count(a => (string)a.Element("Company") == "P100"));
                Assert.DoesNotContain(palette.Received.Elements(), a => (string)a.Element("Company") == "BG2test");
                // An empty job log for company 100 shows that -c limited the forced run to company
                // 200.
                Assert.Equal("", _edison.JobLog("100"));
            }
        }

        [Fact]
        public void PromptRunsTheJobWithoutSavingListsTheCommandsAndEndsAtExit()
        {
            using (var palette = new PaletteStandIn())
            {
                _edison.WriteJobs(palette.Url);
                var invoices = File.ReadAllText(Path.Combine(_edison.Path, "100", "LEVFAKT.EXD"));
                var received = palette.Received.ToString();
                // One line is read per prompt. The lowercase job and the uppercase EXIT show that
                // commands match regardless of case; the final JOB comes after EXIT.
                System.Console.SetIn(new StringReader("hjälp\njob\nEXIT\nJOB\n"));

                Assert.Equal(0, Program.Main("--dbpath", _edison.Path, "--companyid", "100"));

                var output = _output.ToString();
                // The prompt is written without a newline, so the help text follows it on the same
                // line.
                Assert.StartsWith("OBVATOR>Possible commands:", output);
                // Splitting on the end-of-job phrase gives one more part than there are
                // occurrences. Exactly one occurrence means the job ran once and the JOB after
                // EXIT never did.
                Assert.Equal(1, output.Split(new[] { "avslutades." }, StringSplitOptions.None).Length - 1);
                Assert.Contains("<SyncEnd", _edison.JobLog("100"));
                Assert.Equal(invoices, File.ReadAllText(Path.Combine(_edison.Path, "100", "LEVFAKT.EXD")));
                Assert.Equal(received, palette.Received.ToString());
            }
        }
    }
}
