/*
 * Runs synchronization jobs from the console along one of three paths chosen from the parsed
 * options. Test mode tries a base-data transfer and an invoice fetch for every company. The
 * all-jobs switch runs each configured job through a MainPresenter. Otherwise a single company is
 * looked up, and either a forced full synchronization runs or an interactive command loop starts.
 * The presenter reports through ConsoleView, which prints only when a job stops and throws when
 * asked to halt. Ctrl+C is turned into a request to stop the job rather than ending the process.
 */
using System;
using System.Linq;
using System.Reflection;
using CommandLine;
using CommandLine.Text;
using OBVATOR.Core;
using OBVATOR;
using log4net;
using Edison.Model;

namespace OBVATOR.Console {
	public static class Program {
		private static readonly ILog log = LogManager.GetLogger(
			MethodBase.GetCurrentMethod().DeclaringType);
		internal static readonly HeadingInfo HeadingInfo =
			new HeadingInfo("Edison OBVATOR", "0.1");

		/// <summary>
		/// Returns -1 when arguments fail to parse, the company is missing or the all-jobs run
		/// fails, 0 otherwise, including after test runs.
		/// </summary>
		public static int Main(params string[] args)
		{
			log4net.Config.XmlConfigurator.Configure();

			Options options = new Options();
			var parser = new CommandLineParser();

			// Parse errors are written to standard error.
			if (!parser.ParseArguments(args, options, System.Console.Error)) return -1;

			// Test mode returns before EdisonPath is assigned below.
			if (options.Test) {
				TestAllCompanies(options);
				return 0;
			}

			// Configuration and MainPresenter read and save obvator.conf through the settings' path.
			ObvatorSettings.EdisonPath = options.DatabasePath;

			if (options.All) {
				var before = DateTime.Now;
				try {
					RunAllJobs(options);
				} catch (Exception e) {
					log.Error("Running all jobs failed.", e);
					return -1;
				}
				// The time is logged only when every job succeeded; a failure returns -1 above.
				var interval = DateTime.Now - before;
				log.InfoFormat("Time taken: {0}", interval.ToString());
				return 0;
			}

			var configurator = new Configurator(options.DatabasePath);
			Company company;
			try
			{
				Edison.Repositories.Potens.ICompanyRepository repos = configurator.GetCompanyRepository();
				// CompanyId is optional, so it may be null here. Only ArgumentException is turned
				// into the not-found message; any other exception propagates out of Main.
				company = repos.Get(options.CompanyId);
			}
			catch (ArgumentException)
			{
				System.Console.WriteLine("The company " + options.CompanyId + " cannot be found.");
				return -1;
			}

			var view = new ConsoleView();

			var presenter = new MainPresenter(view, configurator, log);
			// The presenter's error dialog installs a WinForms context with no message loop, where
			// Mono's web service calls wait for ever.
			System.Threading.SynchronizationContext.SetSynchronizationContext(null);
			presenter.Initialize(configurator);

			System.Console.TreatControlCAsInput = false;
			// Setting Cancel keeps the process alive, so the job can stop and Main can return
			// normally.
			System.Console.CancelKeyPress += (sender, cancelArgs) =>
			{
				cancelArgs.Cancel = true;
				System.Console.WriteLine("Stopping job cleanly...");
				presenter.StopJob();
			};

			if (options.Force) {
				// The forced path runs one full synchronization and returns 0 without entering the
				// command loop.
				presenter.StartFullSynchronizeJob(company, true);
			} else {
				CommandMode(company, presenter);
			}
			return 0;
		}

		static void CommandMode(Company company, MainPresenter presenter) {
			while (true) {
				System.Console.Write("OBVATOR>");
				var line = System.Console.ReadLine();
				// ReadLine gives null at the end of input, for example with redirected stdin,
				// which ends the loop.
				if (line == null) return;
				// Upper-casing makes "job" match JOB. Input is not trimmed, so "job " falls
				// through to the help text.
				var command = line.ToUpper();
				switch(command) {
					case "JOB":
						var before = DateTime.Now;
						presenter.StartJob(company, false);
						// The logged time covers only the StartJob call.
						var interval = DateTime.Now - before;
						log.InfoFormat("Time taken: {0}", interval.ToString());
						break;
					case "EXIT":
						return;
					default:
						System.Console.WriteLine("Possible commands:");
						System.Console.WriteLine("JOB       - Run job for selected company");
						System.Console.WriteLine("EXIT      - EXIT OBVATOR Command Line Utility");
						break;
				}
			}
		}

		/// <summary>
		/// Builds its own configurator and presenter, apart from Main's. Any exception reaches
		/// Main, which logs it and returns -1.
		/// </summary>
		private static void RunAllJobs(Options options) {
			var configurator = new Configurator(options.DatabasePath);
			var view = new ConsoleView();
			var presenter = new MainPresenter(view, configurator, log);
			// As in Main: no WinForms context for the web service calls.
			System.Threading.SynchronizationContext.SetSynchronizationContext(null);
			presenter.Initialize(configurator);

			presenter.StartAllJobs();
		}

		private static void TestAllCompanies(Options options) {
			var configurator = new Configurator(options.DatabasePath);
			var companyRepos = configurator.GetCompanyRepository();
			// Each company is tried on its own, so one failure prints its message and the loop
			// moves on.
			foreach (var company in companyRepos.GetAll()) {
				try {
					System.Console.WriteLine("Startar test av företag {0} - {1}", company.Id, company.Name);
					var config = new CompanyConfiguration(company.Id, false, false, 0, new OBVATOR.DraraRex.Null.NullFactory());
					var job = configurator.GetJob(company, config, true, true);
					var fyRepos = configurator.GetFiscalYearRepository();
					// Uses the first active fiscal year, not the fiscalYear option.
					job.FiscalYear = fyRepos.GetFirstActiveYear(company);
					job.TransferBaseData();
					var invoiceRepos = configurator.GetRepository<IInvoice>(company, false);
					var invoices = invoiceRepos.GetAll(company).ToList();
					System.Console.WriteLine("Hämtade {0} fakturor utan problem.\r\n", invoices.Count);
				} catch (Exception e) {
					System.Console.WriteLine(e.Message);
				}
			}
		}
	}

	/// <summary>
	/// Most callbacks do nothing. JobStopped prints a line, and HaltApplication throws, so a halt
	/// request ends the current run through an exception.
	/// </summary>
	public class ConsoleView : IMainView {
		public void AddCompany(Company company, DateTime time, DateTime? lastRun, string lastResult, WorkStatus? status) {}
		public void StartingJob(Company company) {}
		public void JobStarted(Company company) {}
		public void JobFailed(Company company, string message, bool report) {}

		public void JobStopped(Company company)
		{
			System.Console.WriteLine("Synkronisering för {0} avslutades.", company);
		}

		public void ClearCompanies() {}
		public void SetNumberOfSteps(Company company, int numberOfSteps) {}
		public void PerformStep(Company company, string message) {}
		public void WarnUser(string message) {}
		/// <summary>
		/// On the all-jobs path, Main catches this exception and returns -1.
		/// </summary>
		public void HaltApplication() { throw new ApplicationException("Programmet avslutas nu."); }
		public void ReportResult(Company company, IJobResult result, bool showErrorReportMessageBox) {}
		public void UpdateStatus() {}
		public void UpdatePauseStatus(Company company) {}
		public void InitializeComplete() {}
		public void UpdateStartButtons() {}
		public void LogJobInfo(string msg) {}
	}
}
