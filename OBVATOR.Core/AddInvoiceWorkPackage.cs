/*
 * Sends one new invoice to a RALTAVEX repository as a single-step work package. The constructor
 * asks the factory for both the repository and the status reporter, passing the same update flag
 * to each. Work reports a progress step to the step listener, calls the insert, and turns any
 * exception into a listener step, a job-result error and a log entry. The listener starts as a
 * NullListener, and SetStepListener can replace it before Work runs.
 */
using Edison.Model;
using log4net;

namespace OBVATOR.Core
{
    public class AddInvoiceWorkPackage : IWorkPackage, IStepAble
    {
        readonly Company _company;
        readonly IFHSRepository _raltavexRepository;
        readonly ILog _log;
        readonly IFHSStatusReporter _statusReporter;
        private FiscalYear _fiscalYear;
        private IStepListener _stepListener;

        public AddInvoiceWorkPackage(IFHSFactory raltavexFactory, Company company, ILog log, bool update)
        {
            _raltavexRepository = raltavexFactory.GetRALTAVEXRepository(update);
            _statusReporter = raltavexFactory.GetRALTAVEXStatusReporter(update);
            _company = company;
            _log = log;

            // The NullListener default lets Work call Step without a null check when
            // SetStepListener was never called.
            _stepListener = new NullListener();
        }

        public FiscalYear FiscalYear
        {
            set { _fiscalYear = value; }
        }

        #region IWorkPackage Members

        /// <summary>
        /// Any exception from the insert is reported to the step listener, logged and recorded as an
        /// error in the job result, never rethrown.
        /// </summary>
        public void Work(IJobResult result)
        {
            _log.DebugFormat("Skickar in en ny faktura till RALTAVEX");
            _stepListener.Step(_company, "Lägger till en faktura i RALTAVEX");
            try
            {
                _raltavexRepository.InsertInvoice();
            }
            catch (System.Exception e)
            {
                // The message carries the exception text and stack trace, so the listener, the job
                // result and the log all see the full failure.
                var errorMessage = "Fakturan kunde inte skapas pga ett oväntat fel." + "\n\n" + e.Message + ":" + "\r\n" + e.StackTrace;
                _stepListener.Step(_company, errorMessage);
                result.Error(errorMessage);
                _log.Error(errorMessage + "\n\nStacktrace:\n" + e.StackTrace);
            }

        }
        public void Stop() { }

        public int NumberOfSteps
        {
            get
            {
                _log.Debug("AddInvoiceWorkPackage NumberOfSteps");
                // One step, matching the single progress step announced before the insert; a
                // failed insert adds a second Step call.
                return 1;
            }
        }

        #endregion

        #region IStepAble Members

        public void SetStepListener(IStepListener stepListener)
        {
            _stepListener = stepListener;
        }

        #endregion
    }
}
