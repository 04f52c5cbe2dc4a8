/*
 * Contract for a job tied to a fiscal year, which can be started, stopped, stepped, and which
 * transfers base data and payments.
 */
using log4net;
using Edison.Model;

namespace OBVATOR.Core
{
    public interface IJob : IStepAble
    {
        FiscalYear FiscalYear { set; }
        bool IsStarted { get; }
        ILog Log { get; }
        IJobResult JobResult { get; }

        void Stop();
        void TransferBaseData();
        void TransferPayments();
        IJobResult Start();
        void WriteSyncStartToLog(string foretagsnamn);
        void WriteSyncEndToLog();
    }
}
