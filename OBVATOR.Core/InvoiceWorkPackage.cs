/*
 * Imports the invoices queued in an external invoice system into the local invoice repository for
 * one company, one invoice at a time. The factory passed to the constructor supplies both the
 * source repository and the status reporter that receives the outcome of each invoice. FiscalYear
 * must be set before Work runs. For each invoice, Work checks in order that the invoice date lies
 * in the fiscal year, that this date is not in a locked period and that no account coding is
 * booked in a locked period. It then validates, skips duplicates and saves, reporting each outcome
 * to the job result, the status reporter and the log.
 */
using System;
using Edison.Model;
using Edison.Repositories.Potens;
using log4net;

namespace OBVATOR.Core
{
    public class InvoiceWorkPackage : IWorkPackage, IStepAble
    {
        readonly IBeHiLogger _behiLogger;
        
        readonly IRepository<IInvoice> _invoiceRepository;
        private readonly ILog _log;
        readonly IFHSStatusReporter _statusReporter;
        readonly InvoiceValidator _validator;
        readonly IPeriodLockChecker _periodLockChecker;
        private Company _company;
        private readonly IFHSRepository _raltavexRepository;
        private FiscalYear _fiscalYear;
        /// <summary>
        /// Set by Stop and read at the top of each loop iteration, so the invoice being processed
        /// is finished first.
        /// </summary>
        private bool _stop;
        /// <summary>
        /// Starts as a NullListener so Work can call Step even if SetStepListener is never called.
        /// </summary>
        private IStepListener _stepListener = new NullListener();

        /// <summary>
        /// The factory is used only here, and both calls pass the same update flag; a null factory
        /// throws NullReferenceException.
        /// </summary>
        public InvoiceWorkPackage(IFHSFactory raltavexFactory,
                                  IRepository<IInvoice> invoiceRepository, Company company,
                                  InvoiceValidator validator, IPeriodLockChecker periodLockChecker,
                                  ILog log, IBeHiLogger behiLogger, bool update)
        {
            _raltavexRepository = raltavexFactory.GetRALTAVEXRepository(update);
            _invoiceRepository = invoiceRepository;
            _statusReporter = raltavexFactory.GetRALTAVEXStatusReporter(update);
            _company = company;
            _validator = validator;
            _periodLockChecker = periodLockChecker;
            _log = log;
            _behiLogger = behiLogger;
        }

        /// <summary>
        /// Write-only; Work throws ArgumentNullException while it is null.
        /// </summary>
        public FiscalYear FiscalYear { set { _fiscalYear = value; } }

        public void Work(IJobResult result)
        {
            if (_fiscalYear == null)
                throw new ArgumentNullException("FiscalYear", "FiscalYear must be set to an active year!");
            
            _log.DebugFormat("Hämtar fakturor från RALTAVEX");
            
            // The job result is handed to the repository as well as filled in below.
            foreach (var invoice in _raltavexRepository.GetInvoicesInQueue(result))
            {
                if (_stop) return;
                _stepListener.Step(_company, string.Format("Importerar faktura {0} från RALTAVEX", invoice.ExternalId));
                try
                {
                    // An out-of-year invoice is counted as a future invoice rather than as
                    // damaged, is reported through its own status call and is logged only at info
                    // level.
                    if (!_fiscalYear.IsWithinYear(invoice.Date))
                    {
                        var warning = string.Format("Faktura ignorerades. Fakturadatum ligger utanför Edisons öppna räkenskapsår. ID: {0}, Fakturadatum: {1}.", invoice.ExternalId, invoice.Date);
                        result.AddFutureInvoice();
                        _statusReporter.InvoiceDateOutsideFiscalYear(invoice, warning);
                        _log.InfoFormat(warning);
                    }
                    else if (_periodLockChecker.PeriodIsLocked(_company, invoice.Date))
                    {
                        var error = string.Format("Faktura ignorerades. Fakturadatum ligger inom en låst period. ID: {0}, Fakturadatum: {1}.", invoice.ExternalId, invoice.Date);
                        result.Damaged(error);
                        _statusReporter.InvoiceFailed(invoice, error);
                        _log.Error(error);
                    }
                    else if (_hasAccountCodingDateInLockedPeriod(invoice))
                    {
                        var error = string.Format("Faktura ignorerades. Fakturan har periodiserat konteringsdatum som ligger inom en låst period. ID: {0}, Fakturadatum: {1}.", invoice.ExternalId, invoice.Date);
                        result.Damaged(error);
                        _statusReporter.InvoiceFailed(invoice, error);
                        _log.Error(error);
                    }
                    else
                    {
                        try
                        {
                            // Validate signals by exception: after a warning exception the handler
                            // below still saves the invoice, while a validation exception rejects
                            // it.
                            _validator.Validate(invoice, _company);
                            // An invoice already stored is reported as a success but is neither
                            // saved again nor counted in the result.
                            if (_validator.InvoiceAlreadyExistsInDraravo(_company, invoice))
                            {
                                _statusReporter.InvoiceSuccess(invoice);
                                _log.WarnFormat("Faktura {0} hämtad från RALTAVEX. Fakturan fanns redan i Draravo med ver LA:{1} ", invoice.ExternalId, invoice.BookingNumber);
                            }
                            else
                            {
                                _invoiceRepository.Save(invoice, _company);
                                _statusReporter.InvoiceSuccess(invoice);
                                result.Add(ModelType.Invoice);
                                _log.InfoFormat("Faktura {0} hämtad från RALTAVEX. Fakturan fick ankomstnummer {1} ", invoice.ExternalId, invoice.BookingNumber);
                                // The audit entry is written only for a new save, never for a
                                // duplicate or a rejected invoice.
                                _behiLogger.Logga(_fiscalYear, LogObjectType.Leverantorsfaktura, LogAction.NyPost, LogContext.OBVATOR, string.Format("Registrering av faktura LA:{0} - {1}", invoice.BookingNumber, invoice.Supplier.Name));
                            }
                        }
                        catch (EdisonModelValidationWarningException mvw)
                        {
                            // The warning is recorded on the result, and the invoice then goes
                            // through the same duplicate check and save as an invoice without
                            // warnings.
                            result.Warning(mvw.Message);
                            _log.Warn(mvw.Message);

                            // The warning came before the check above, so an invoice that an earlier
                            // run saved is caught here and not saved again.
                            if (_validator.InvoiceAlreadyExistsInDraravo(_company, invoice))
                            {
                                _statusReporter.InvoiceSuccess(invoice);
                                _log.WarnFormat("Faktura {0} hämtad från RALTAVEX. Fakturan fanns redan i Draravo med ver LA:{1} ", invoice.ExternalId, invoice.BookingNumber);
                                // Jumps to the next invoice, skipping the save below.
                                continue;
                            }
                            _invoiceRepository.Save(invoice, _company);
                            _statusReporter.InvoiceSuccess(invoice);
                            result.Add(ModelType.Invoice);
                            _log.InfoFormat("Faktura {0} hämtad från RALTAVEX. Fakturan fick ankomstnummer {1} ", invoice.ExternalId, invoice.BookingNumber);
                            _behiLogger.Logga(_fiscalYear, LogObjectType.Leverantorsfaktura, LogAction.NyPost, LogContext.OBVATOR, string.Format("Registrering av faktura LA:{0} - {1}", invoice.BookingNumber, invoice.Supplier.Name));
                        }
                        catch (EdisonModelValidationException mv)
                        {
                            // A validation failure marks the invoice damaged and fails it with the
                            // source system, and the loop goes on with the next invoice.
                            _log.Error(mv.Message);
                            _stepListener.Step(_company, mv.Message);
                            result.Damaged(mv.Message);
                            _statusReporter.InvoiceFailed(invoice, mv.Message);
                        }
                    }
                }
                catch (EdisonFatalException fe)
                {
                    try
                    {
                        // This message leaves out the exception text: fe.Message goes only to the
                        // status reporter, and the stack trace only to the log.
                        var msg = "Fakturan \"" + invoice.ExternalId + "\" kunde inte synkas pga ett oväntat fel.\n\n";

                        _stepListener.Step(_company, msg);
                        result.Damaged(msg);
                        _log.Error(msg + "\n\nStacktrace:\n" + fe.StackTrace);
                    }
                    catch (Exception) { }

                    try { _statusReporter.InvoiceFailed(invoice, fe.Message); }
                    catch (Exception ex) { InvoiceReplyFailed(invoice, result, ex); }
                }
                catch (EdisonLockFailedException)
                {
                    // A lock failure gets its own status call, LockFailed, instead of
                    // InvoiceFailed, and its message asks the user to sync the invoice again.
                    var lockedMsg = "Fakturan \"" + invoice.ExternalId + "\" kunde inte skrivas till Edisons databas pga att databasen var temporärt låst av någon åtgärd i Draravo Ekonomi. Vänligen försök synka denna faktura igen.";

                    try
                    {
                        _stepListener.Step(_company, lockedMsg);
                        result.Damaged(lockedMsg);
                        _log.Error(lockedMsg);
                    }
                    catch (Exception) { }

                    try { _statusReporter.LockFailed(invoice, lockedMsg); }
                    catch (Exception ex) { InvoiceReplyFailed(invoice, result, ex); }

                }
                catch (Exception ex)
                {
                    // Unlike the fatal case, the message shown to the listener and stored in the
                    // result includes the exception message and stack trace.
                    var msg = "Fakturan \"" + invoice.ExternalId + "\" kunde inte synkas pga ett oväntat fel.\n\n" + ex.Message + ":\r\n" + ex.StackTrace;

                    try
                    {
                        _stepListener.Step(_company, msg);
                        result.Damaged(msg);
                        _log.Error(msg + "\n\nStacktrace:\n" + ex.StackTrace);
                    }
                    catch (Exception) { }

                    try { _statusReporter.InvoiceFailed(invoice, ex.Message); }
                    catch (Exception e) { InvoiceReplyFailed(invoice, result, e); }
                }
            }
        }

        /// <summary>
        /// Returns at the first coding whose BookingDate is in a locked period; an invoice with no
        /// codings yields false.
        /// </summary>
        bool _hasAccountCodingDateInLockedPeriod(IInvoice invoice)
        {
            foreach(var ac in invoice.AccountCodings)
            {
                if(_periodLockChecker.PeriodIsLocked(_company, ac.BookingDate))
                {
                    return true;
                }
            }
            return false;
        }

        public void Stop()
        {
            _stop = true;
        }

        /// <summary>
        /// Always one step, and each read writes a debug log line.
        /// </summary>
        public int NumberOfSteps { get { _log.Debug("InvoiceWorkPackage NumberOfSteps"); return 1; } }

        /// <summary>
        /// Replaces the default NullListener; call it before Work for the steps to be seen.
        /// </summary>
        public void SetStepListener(IStepListener stepListener)
        {
            _stepListener = stepListener;
        }

        /// <summary>
        /// Records the failed status report with result.Error, on top of the Damaged entry made
        /// before it. Any exception here is swallowed so the loop goes on.
        /// </summary>
        private void InvoiceReplyFailed(IInvoice invoice, IJobResult result, Exception ex)
        {
            try
            {
                var msg = "Misslyckad felrapportering till fakturahanteringssystemet angående fakturan \"" +
                          invoice.ExternalId + "\".\n\n" + ex.Message;
                result.Error(msg);
                _log.Error(msg);
            }
            catch (Exception) { }
        }
    }
}
