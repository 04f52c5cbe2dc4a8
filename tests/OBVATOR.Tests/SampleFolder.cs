using System;
using System.IO;
using System.Linq;
using OBVATOR.Core;
using OBVATOR.DraraRex.Palette;

namespace OBVATOR.Tests
{
    /// <summary>
    /// A temp copy of the sample Edison data folder, deleted on dispose.
    /// </summary>
    public sealed class SampleFolder : IDisposable
    {
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "obvator-" + Guid.NewGuid().ToString("N"));

        public SampleFolder()
        {
            var sample = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample");
            foreach (var file in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
            {
                var target = System.IO.Path.Combine(Path, file.Substring(sample.Length + 1));
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            // As the programs' log4net settings do; an unconfigured log4net writes no job log.
            ((log4net.Repository.Hierarchy.Hierarchy)log4net.LogManager.GetRepository()).Configured = true;
        }

        /// <summary>
        /// Writes obvator.conf with a Palette job for each company, 100 as BG2test and 200 as P100, the
        /// ones named paused.
        /// </summary>
        public void WriteJobs(string paletteUrl, params string[] paused)
        {
            var configuration = new Configuration();
            foreach (var job in new[] { ("100", "BG2test"), ("200", "P100") })
                configuration.AddConfiguration(PaletteFactory.CreateSoapFactory(paletteUrl, job.Item2, job.Item1, "PALETTE", "edisonintegration", "hemligt")
                    .GetCompanyConfiguration(job.Item1, paused.Contains(job.Item1), false, 0));
            Configuration.SaveToDisk(System.IO.Path.Combine(Path, "obvator.conf"), configuration);
        }

        /// <summary>
        /// Makes the company's snapshot what its registers hold now, as a sync leaves it.
        /// </summary>
        public void Snapshot(string companyId)
        {
            var folder = System.IO.Path.Combine(Path, companyId);
            Directory.CreateDirectory(System.IO.Path.Combine(folder, "SNAPSHOT"));
            foreach (var file in Directory.GetFiles(folder, "*.EXD"))
                File.Copy(file, System.IO.Path.Combine(folder, "SNAPSHOT", System.IO.Path.GetFileName(file)), true);
        }

        public string JobLog(string companyId)
        {
            var file = Core.JobLog.GetLogFilePathAndFilename(companyId, Path);
            return File.Exists(file) ? File.ReadAllText(file) : "";
        }

        public void Dispose()
        {
            // The job logs' appenders stay on their company loggers, pointing at the deleted folder.
            log4net.LogManager.GetRepository().ResetConfiguration();
            Directory.Delete(Path, true);
        }
    }
}
