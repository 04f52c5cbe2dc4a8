using System;
using System.IO;
using CommandLine;
using CommandLine.Text;
using OBVATOR.Core;

namespace OBVATOR.Console {
	public class Options {
		[Option("c", "companyid", Required = false, HelpText = "Name of company to synchronize.")]
		public string CompanyId;

		/// <summary>
		/// When this is missing, ParseArguments fails and Main returns -1.
		/// </summary>
		[Option("db", "dbpath", Required = true, HelpText = "Path to Edison database")]
		public string DatabasePath;

		[Option("f", "force", Required = false, HelpText = "Forcibly push Edison data")]
		public bool Force;

		[Option("fy", "fiscalYear", Required = false, HelpText = "Force fiscal year")]
		public string FiscalYear;

		[Option("test", "test", Required = false, HelpText = "Test all Edison companies")]
		public bool Test;

		[Option("all", "all", Required = false, HelpText = "Run all jobs in OBVATOR.CONF")]
		public bool All;

		[HelpOption(HelpText = "Display this help screen.")]
		public string GetUsage() {
			var help = new HelpText(Program.HeadingInfo);
			help.Copyright = new CopyrightInfo("Example Software Ltd", 2005, 2009);
			help.AddPreOptionsLine(@"Usage:
OBVATOR --companyid Övning --dbpath ""C:\ProgramData\ProgramByrån\Edison"" --fiscalYear 2009-01");
			help.AddOptions(this);
			// The HelpText is returned through its conversion to string.
			return help;
		}
	}
}
