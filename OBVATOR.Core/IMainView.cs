/*
 * Window contract the core drives per company: listing companies with schedule and last-run
 * details, following jobs through starting, started, failed or stopped, counting progress steps
 * and reporting results or warnings.
 */
using Edison.Model;

namespace OBVATOR.Core
{
    public interface IMainView
    {
        /// <summary>
        /// Last run and status are nullable, so a company can be listed with no recorded run or
        /// status.
        /// </summary>
        void AddCompany(Company company, System.DateTime time, System.DateTime? lastRun, string lastResult, WorkStatus? status);

        void StartingJob(Company company);
        void JobStarted(Company company);
        void JobFailed(Company company, string message, bool report);
        void JobStopped(Company company);

        void ClearCompanies();

        void SetNumberOfSteps(Company company, int numberOfSteps);
        void PerformStep(Company company, string message);

        void WarnUser(string message);

        void HaltApplication();

        void ReportResult(Company company, IJobResult result, bool showErrorReportMessageBox = false);

        void UpdateStatus();

        void UpdatePauseStatus(Company company);

        void InitializeComplete();

        void UpdateStartButtons();

        void LogJobInfo(string msg);
    }
}
