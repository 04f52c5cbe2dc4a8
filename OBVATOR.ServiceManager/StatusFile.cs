using System.IO;

namespace OBVATOR_Service_Manager
{
    /// <summary>
    /// The status the OBVATOR service leaves in the data folder: obvator.status, six lines in the
    /// order of ReadStatus – company id, status icon key, message, step count, steps done, last run.
    /// </summary>
    public class StatusFile
    {
        private readonly string _filePath;

        public StatusFile(string edisonPath)
        {
            _filePath = Path.Combine(edisonPath, "obvator.status");
        }

        /// <summary>
        /// No file means no company (null id) and a max of 0.
        /// </summary>
        public void ReadStatus(out string id, out string status, out string message, out int max, out int value, out string lastRun)
        {
            id = status = message = lastRun = null;
            max = value = 0;
            if (!File.Exists(_filePath)) return;

            var lines = File.ReadAllLines(_filePath);
            id = lines[0];
            status = lines[1];
            message = lines[2];
            max = int.Parse(lines[3]);
            value = int.Parse(lines[4]);
            lastRun = lines[5];
        }
    }
}
