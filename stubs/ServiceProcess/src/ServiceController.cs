// Stand-in for System.ServiceProcess.ServiceController, the Windows service control manager's view
// of one service (Mono's throws NotImplementedException). The installed services and their states
// are the lines "Name;Status" of services.txt next to the program.
using System.IO;
using System.Threading;

namespace System.ServiceProcess
{
    public class ServiceController : IDisposable
    {
        private static readonly string _stateFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "services.txt");
        private readonly string _name;
        private ServiceControllerStatus? _status;

        public ServiceController(string name)
        {
            _name = name;
        }

        /// <summary>
        /// The service's line number in the state file; throws InvalidOperationException when the
        /// service is not installed.
        /// </summary>
        public IntPtr ServiceHandle
        {
            get { return new IntPtr(_lineIndex(_readLines()) + 1); }
        }

        /// <summary>
        /// Read from the state file once and kept until Refresh, as the service control manager's
        /// controller does.
        /// </summary>
        public ServiceControllerStatus Status
        {
            get
            {
                if (_status == null)
                {
                    var lines = _readLines();
                    _status = (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), lines[_lineIndex(lines)].Split(';')[1].Trim());
                }
                return _status.Value;
            }
        }

        public void Refresh()
        {
            _status = null;
        }

        /// <summary>
        /// There is no service program to report its own start, so the service is running at once.
        /// </summary>
        public void Start()
        {
            _setStatus(ServiceControllerStatus.Running);
        }

        public void Stop()
        {
            _setStatus(ServiceControllerStatus.Stopped);
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            var end = DateTime.Now + timeout;
            for (Refresh(); Status != desiredStatus; Refresh())
            {
                if (DateTime.Now > end)
                    throw new TimeoutException("Time out has expired and the operation has not been completed.");
                Thread.Sleep(250);
            }
        }

        /// <summary>
        /// Nothing to release: no handle is held between calls.
        /// </summary>
        public void Dispose()
        {
        }

        private static string[] _readLines()
        {
            return File.Exists(_stateFile) ? File.ReadAllLines(_stateFile) : new string[0];
        }

        private int _lineIndex(string[] lines)
        {
            // Service names are case-insensitive, as in Windows.
            var index = Array.FindIndex(lines, l => string.Equals(l.Split(';')[0].Trim(), _name, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
                throw new InvalidOperationException("Service " + _name + " was not found on computer '.'.");
            return index;
        }

        private void _setStatus(ServiceControllerStatus status)
        {
            var lines = _readLines();
            lines[_lineIndex(lines)] = _name + ";" + status;
            File.WriteAllLines(_stateFile, lines);
        }
    }

    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending,
        StopPending,
        Running,
        ContinuePending,
        PausePending,
        Paused
    }
}
