using System;
using System.IO;
using CommandLine;
using OBVATOR.Console;
using Xunit;

namespace OBVATOR.Tests
{
    /// <summary>
    /// The console program: its arguments, and a test run of every company on a copy of the sample folder.
    /// </summary>
    public class ConsoleTests
    {
        // Result: parsed, then dbpath|companyid|force|fiscalYear|test|all.
        [Theory]
        [InlineData("-db D -c 100 -f -fy 2026", "True D|100|True|2026|False|False")]
        [InlineData("--dbpath D --companyid 100 --force --fiscalYear 2026 --test --all", "True D|100|True|2026|True|True")]
        [InlineData("--companyid 100 --test", "False")]
        [InlineData("--dbpath D --bogus", "False")]
        [InlineData("--dbpath", "False")]
        public void OptionsTakeShortAndLongNamesAndSwitchesAndRequireDbPath(string args, string expected)
        {
            var options = new Options();
            var help = new StringWriter();
            var parsed = new CommandLineParser().ParseArguments(args.Split(' '), options, help);
            Assert.Equal(expected, parsed
                ? "True " + string.Join("|", options.DatabasePath, options.CompanyId, options.Force, options.FiscalYear, options.Test, options.All)
                : "False");
            Assert.Equal(!parsed, help.ToString().Contains("Required. Path to Edison database"));
        }

        [Fact]
        public void TestRunLoadsEveryCompanyThroughTheNullConnectionAndUnknownCompanyFails()
        {
            var output = new StringWriter();
            var oldOut = System.Console.Out;
            var oldEdisonPath = OBVATOR.Core.ObvatorSettings.EdisonPath;
            System.Console.SetOut(output);
            try
            {
                using (var edison = new SampleFolder())
                {
                    Assert.Equal(0, Program.Main("--dbpath", edison.Path, "--test"));
                    Assert.Equal(-1, Program.Main("--dbpath", edison.Path, "-c", "999"));
                }
            }
            finally
            {
                System.Console.SetOut(oldOut);
                OBVATOR.Core.ObvatorSettings.EdisonPath = oldEdisonPath;
                // The job logs' appenders stay on their company loggers, pointing at the deleted folder.
                log4net.LogManager.GetRepository().ResetConfiguration();
            }
            Assert.Equal(new[]
            {
                "Startar test av företag 100 - Exempelbolaget AB", "Hämtade 1 fakturor utan problem.", "",
                "Startar test av företag 200 - Provföretaget AB", "Hämtade 1 fakturor utan problem.", "",
                "The company 999 cannot be found.", ""
            }, output.ToString().Replace("\r", "").Split('\n'));
        }
    }
}
