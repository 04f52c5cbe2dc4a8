/*
 * Loads obvator.conf from the data folder, and for every company it lists, gets the company from
 * the repository, reads the last run, result text and status from that company's job log, and adds
 * a row to the view; the view is told it is complete only after the loop. IsCompanyPaused reads
 * the configuration that Initialize loads, so Initialize must run first. ShowLog opens a company's
 * job log in LogReader.exe.
 */
using System.Diagnostics;
using System.IO;
using Edison.Model;
using OBVATOR.Core;

namespace OBVATOR_Service_Manager
{
    /// <summary>
    /// Fills the monitor's company list from obvator.conf and the job logs. It takes no lock on the
    /// data folder, since the service holds it while the monitor runs.
    /// </summary>
    public class ServicePresenter
    {
        private readonly MainDialog _view;
        private readonly string _edisonPath;
        private Configuration _configuration;

        public ServicePresenter(MainDialog view, string edisonPath)
        {
            _view = view;
            _edisonPath = edisonPath;
        }

        public void Initialize()
        {
            _configuration = Configuration.LoadFromDisk(Path.Combine(_edisonPath, "obvator.conf"));
            var repository = new Configurator(_edisonPath).GetCompanyRepository();
            foreach (CompanyConfiguration companyConfiguration in _configuration.Companies)
            {
                Company company = repository.Get(companyConfiguration.CompanyId);
                MainPresenter.GetLastStatus(JobLog.GetLogFilePathAndFilename(company.Id, _edisonPath),
                    out var lastRun, out var resultText, out var status);
                _view.AddCompany(company.Id, company.Name, lastRun, resultText, status);
            }
            _view.InitializeComplete();
        }

        public bool IsCompanyPaused(string companyId)
        {
            // Looks the company up by id in the configuration that Initialize loaded, so this
            // returns the value as of that load.
            return _configuration[companyId].Paused;
        }

        public void ShowLog(Company company)
        {
            string logfilepath = JobLog.GetLogFilePathAndFilename(company.Id, _edisonPath);
            // The path is wrapped in quotes so that a folder with spaces reaches LogReader.exe as
            // one argument; when there is no log file, nothing is started.
            if (File.Exists(logfilepath))
                Process.Start(new ProcessStartInfo { Arguments = "\"" + logfilepath + "\"", FileName = "LogReader.exe" });
        }
    }
}
