/*
 * Reads invoice rows with status NotTransfered for one company id from the adapter and turns each
 * into a PaletteInvoice. Each invoice gets account codings built from the row's coding list and is
 * yielded lazily. Codings that carry allocation dates are split by an Accruer. Every coding is
 * checked against the invoice's currency and exchange rate and against the company's active fiscal
 * years. Errors while building a row are rethrown as InvoiceCreationException with the row's
 * series and number. After processing, callers report the outcome through InvoiceSuccess or one of
 * the failure methods, which send a receipt keyed on series and number and accept only a
 * PaletteInvoice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Edison.Model;
using OBVATOR.DraraRex.Validation;
using log4net;

namespace OBVATOR.DraraRex.Palette
{
    public class PaletteRepository : IFHSRepository, IFHSStatusReporter
    {
        protected readonly IRepository<IAccount> _accountRepository;
        protected readonly IFiscalYearRepository _fiscalYearRepository;
        protected readonly IRepository<ISupplier> _supplierRepository;
        protected readonly IRepository<ICostPool> _costPoolRepository;
        protected readonly IPaletteAdapter _adapter;
        protected readonly Company _company;
        protected readonly IRepository<Project> _projectRepository;
        /// <summary>
        /// Company identifier passed to every queue query and named in the connection error, so
        /// counts and fetches are limited to this one company.
        /// </summary>
        protected readonly string _baltzarCompanyId;
        public PaletteRepository(IPaletteAdapter adapter, Company company, IRepository<IAccount> accountRepository,
            IFiscalYearRepository fiscalYearRepository, IRepository<ISupplier> supplierRepository,
            IRepository<ICostPool> costPoolRepository, IRepository<Project> projectRepository, ILog log, string baltzarCompanyId)
        {
            _adapter = adapter;
            _company = company;
            _accountRepository = accountRepository;
            _fiscalYearRepository = fiscalYearRepository;
            _supplierRepository = supplierRepository;
            _costPoolRepository = costPoolRepository;
            _projectRepository = projectRepository;
            _baltzarCompanyId = baltzarCompanyId;
        }

        public int NumberOfInvoicesInQueue
        {
            // Asked from the adapter on every read; nothing is cached.
            get { return _adapter.NumberOfInvoicesInQueue(_baltzarCompanyId); }
        }

        /// <summary>
        /// Each row that cannot be built is reported damaged, gets a Fail receipt with number 0 and
        /// is skipped, so one bad invoice does not stop the rest. Because this is an iterator,
        /// nothing is fetched until the caller enumerates it.
        /// </summary>
        public IEnumerable<IInvoice> GetInvoicesInQueue(IJobResult jobResult)
        {
            var rows = _adapter.GetInvoicesFromQueue(_baltzarCompanyId, Status.NotTransfered, jobResult);
            // A null row list yields an empty sequence instead of throwing.
            if (rows != null)
                foreach (var row in rows)
                {
                    IInvoice invoice;
                    try
                    {
                        invoice = _createInvoiceWithAccountCodings(row);
                    }
                    catch (InvoiceCreationException exc)
                    {
                        jobResult.Damaged(exc.Message);
                        // The exception carries series and number because no invoice object exists
                        // yet; booking number 0 stands for no booking.
                        _adapter.InvoiceQueue_Reciept(exc.Series, exc.InvoiceNumber, 0, Status.Fail,
                            exc.Message);
                        continue;
                    }
                    yield return invoice;
                }
        }

        /// <summary>
        /// Uses the same query and construction as GetInvoicesInQueue, but a row that fails is
        /// dropped without a damaged report and without a Fail receipt.
        /// </summary>
        public IEnumerable<IInvoice> GetAllInvoices(IJobResult jobResult)
        {
            var rows = _adapter.GetInvoicesFromQueue(_baltzarCompanyId, Status.NotTransfered, jobResult);
            if (rows != null)
                foreach (var row in rows)
                {
                    IInvoice invoice;
                    try
                    {
                        invoice = _createInvoiceWithAccountCodings(row);
                    }
                    catch (InvoiceCreationException)
                    {
                        continue;
                    }
                    yield return invoice;
                }
        }

        private PaletteInvoice _createInvoiceWithAccountCodings(EdisonRow row)
        {
            PaletteInvoice invoice;
            // Series and number are read before the try so the wrapping exception can carry them.
            // If one of these two casts fails, the error is not an InvoiceCreationException and is
            // not caught by the callers' handlers.
            var invoiceSeries = (string)row["InvoiceSeries"];
            var invoiceNumber = (int)row["InvoiceNo"];
            try
            {
                var accountCodingDate = (DateTime)row["AccountCodingDate"];
                var supplierId = (string)row["Supplier"];
                var dueDate = (DateTime)row["DueDate"];
                var supplierInvoiceId = (string)row["SupplierInvoiceNo"];
                var ocrNumber = (string)row["PayReference"];
                var signedBy = (string)row["AuthorizationUser"];
                var currencyAmount = (decimal)row["Amount"];
                var sekAmount = (decimal)row["BaseAmount"];
                // A present payment date sets payedInFull on the invoice; a null one leaves the
                // invoice unpaid.
                var paymentDate = (DateTime?)row["PaymentDate"];
                var currency = (string)row["Currency"];
                // The Blocked flag is inverted, so every unblocked row counts as signed.
                var signed = ConsiderSignedIfNotBlocked((bool)row["Blocked"]);

                var externalId = CalculateExternalId(invoiceSeries, invoiceNumber);
                supplierInvoiceId = supplierInvoiceId.Right(15);
                // signedBy goes through Left(3) only when it has text; null or empty stays as it
                // is.
                if (!string.IsNullOrEmpty(signedBy))
                    signedBy = signedBy.Left(3);
                var supplier = _supplierRepository.Get(_company, supplierId);
                var fiscalYear = _fiscalYearRepository.GetFiscalYear(_company, accountCodingDate);

                const LedgerSeries ledgerSeries = LedgerSeries.Leverantorsfakturor;
                invoice = new PaletteInvoice(fiscalYear, ledgerSeries, accountCodingDate,
                                             sekAmount, currencyAmount, currency, supplier, externalId, dueDate,
                                             supplierInvoiceId, ocrNumber, signed, signedBy, invoiceSeries,
                                             invoiceNumber, paymentDate.HasValue, paymentDate);
                // ToList forces every coding and its checks to run here inside the try, so a bad
                // coding fails this row as an InvoiceCreationException. BalanceAccountCodings then
                // runs on the complete list.
                invoice.AccountCodings = _getAccountCodings(invoice, row).ToList();
                invoice.BalanceAccountCodings();
            }
            catch (Exception e)
            {
                // Any failure is rewrapped with the row's series and number, including an
                // InvoiceCreationException from CheckData. The message is kept and the original
                // becomes the inner exception.
                throw new InvoiceCreationException(e.Message, e, invoiceSeries, invoiceNumber);
            }
            return invoice;
        }

        private IEnumerable<IAccountCoding> _getAccountCodings(PaletteInvoice invoice, EdisonRow row)
        {
            // Active years are fetched again for each row; a null result and an empty result both
            // abort the row.
            var activeFiscalYears = _fiscalYearRepository.GetActiveYears(_company);
            if (activeFiscalYears == null)
                throw new NullReferenceException("GetActiveYears returned null");
            if (!activeFiscalYears.Any())
            {
                throw new Exception("There is no active year. The activeFiscalYear list is empty.");
            }

            // With the as cast, a value of another type gives null, and Any then throws
            // ArgumentNullException, which the caller still wraps.
            var accountCodings = row["AccountCodings"] as List<PaletteWebService.AccountCoding>;
            if (!accountCodings.Any())
                throw new Exception("The account condings list is empty");

            foreach (var accountCoding in accountCodings)
            {
                var accountNumber = accountCoding.Account;
                var account = _accountRepository.Get(_company, accountNumber);
                decimal currencyAmount = accountCoding.Amount;
                decimal sekAmount = accountCoding.BaseAmount;
                string note = accountCoding.Note;
                // Object2 selects the cost pool and Object1 the project; a null id gives no cost
                // pool or project.
                var palettePool = accountCoding.Object2;
                var paletteProject = accountCoding.Object1;
                var costPool = GetCostPool(palettePool);
                var project = GetProject(paletteProject);
                // A date is only taken when its Specified flag is set, otherwise it stays null.
                DateTime? fromDate = null;
                if (accountCoding.AllocateFromDateSpecified)
                    fromDate = accountCoding.AllocateFromDate;
                DateTime? toDate = null;
                if (accountCoding.AllocateToDateSpecified)
                    toDate = accountCoding.AllocateToDate;
                // An empty header id selects the detailed message when only one of the two
                // allocation dates is present.
                CheckData("", accountCoding.Currency, invoice, toDate, fromDate, activeFiscalYears,
                    currencyAmount, sekAmount);
                // After CheckData, a missing from date also means a missing to date, so the whole
                // amount is booked on the invoice date.
                if (!fromDate.HasValue)
                    yield return new Edison.Model.AccountCoding(account, sekAmount, currencyAmount, invoice.Date, note, costPool, project);
                else
                {
                    // Only the base amount, cost pool and project go to the Accruer, together with
                    // the from–to range and the invoice date.
                    var codings = GetAccruedCodings(toDate, fromDate, invoice, account, sekAmount, costPool, project, new Accruer());
                    foreach (var coding in codings)
                    {
                        yield return coding;
                    }
                }
            }
        }

        public void InsertInvoice()
        {
            _adapter.InsertInvoice();
        }

        public string GetPaletteVersion()
        {
            return _adapter.GetPaletteVersion();
        }

        public void CheckConnection()
        {
            var companyList = _adapter.GetCompanyList(_baltzarCompanyId).ToList();
            // An empty company list is treated as a failed connection, and the error names the
            // configured company id.
            if (companyList.Count == 0)
            {
                throw new RALTAVEXConnectionException($"Hittar inget företag i Palette med namnet \"{_baltzarCompanyId}\"");
            }
        }

        public void InvoiceSuccess(IInvoice invoice)
        {
            var paletteInvoice = Transform(invoice);
            // A success receipt carries the real booking number, status Transfered and no message.
            _adapter.InvoiceQueue_Reciept(paletteInvoice.Series, paletteInvoice.InvoiceNumber, invoice.BookingNumber, Status.Transfered, null);
        }

        public void LockFailed(IInvoice invoice, string message)
        {
            var paletteInvoice = Transform(invoice);
            // LockFailed, InvoiceDateOutsideFiscalYear and InvoiceFailed send the same Fail
            // receipt with booking number 0 and the given message.
            _adapter.InvoiceQueue_Reciept(paletteInvoice.Series, paletteInvoice.InvoiceNumber, 0, Status.Fail, message);
        }

        public void InvoiceDateOutsideFiscalYear(IInvoice invoice, string message)
        {
            var paletteInvoice = Transform(invoice);
            _adapter.InvoiceQueue_Reciept(paletteInvoice.Series, paletteInvoice.InvoiceNumber, 0, Status.Fail, message);
        }

        public void InvoiceFailed(IInvoice invoice, string message)
        {
            var paletteInvoice = Transform(invoice);
            _adapter.InvoiceQueue_Reciept(paletteInvoice.Series, paletteInvoice.InvoiceNumber, 0, Status.Fail, message);
        }
        protected static void CheckData(string invoiceHeaderId, string currencyCode, PaletteInvoice invoice,
            DateTime? toDate, DateTime? fromDate,
            IEnumerable<FiscalYear> activeFiscalYears, decimal currencyAmount, decimal sekAmount)
        {
            // This is an exact string comparison, so codes that differ only in case fail.
            if (invoice.Currency != currencyCode)
                throw new InvoiceCreationException("Valutakod för konteringsrader får inte skilja sig från valutakod för fakturan.", null, invoice.Series, invoice.InvoiceNumber);
            // Exactly one of the two dates being present is rejected; both present or both absent
            // passes.
            if ((toDate != null && fromDate == null) || (toDate == null && fromDate != null))
            {
                if (string.IsNullOrWhiteSpace(invoiceHeaderId))
                    throw new InvoiceCreationException("Kan inte skapa konteringsrad då konteringen inte kan ha endast till- ELLER fråndatum. Finns det ena så måste även det andra finnas.", null, invoice.Series, invoice.InvoiceNumber);
                throw new InvoiceCreationException($"Kan inte skapa konteringsrad (InvoiceQueueId = {invoiceHeaderId})", null, invoice.Series, invoice.InvoiceNumber);
            }
            // toDate.Value cannot be null here, because the check above guarantees both dates once
            // fromDate is set. Both ends must fall inside the active years.
            if (fromDate != null && (!activeFiscalYears.IsWithinYears(fromDate.Value) || !activeFiscalYears.IsWithinYears(toDate.Value)))
                throw new InvoiceCreationException(
                    $"Fakturan har konteringsrader med datum som ligger utanför Edisons öppna räkenskapsår (startdatum {fromDate.Value}, slutdatum {toDate.Value})", null, invoice.Series, invoice.InvoiceNumber);
            // For example, a base amount of 1050 over a currency amount of 100 gives 10.50, which
            // must equal invoice.Rate exactly. A zero currency amount throws
            // DivideByZeroException, which the row builder wraps.
            var calculatedInvoiceRate = Math.Round(sekAmount / currencyAmount, 2);
            var invoiceRate = GetInvoiceRate(invoice);
            if (invoiceRate != calculatedInvoiceRate)
                throw new InvoiceCreationException("Valutakurs för konteringsrader får inte skilja sig från valutakurs för fakturan", null, invoice.Series, invoice.InvoiceNumber);
        }

        /// <summary>
        /// An ArgumentOutOfRangeException from the Rate getter becomes a creation error for this
        /// invoice.
        /// </summary>
        private static decimal GetInvoiceRate(PaletteInvoice invoice)
        {
            try
            {
                return invoice.Rate;
            }
            catch (ArgumentOutOfRangeException e)
            {
                throw new InvoiceCreationException("0.00 är en otillåten valutakurs.", e, invoice.Series,
                    invoice.InvoiceNumber);
            }
        }

        protected static IEnumerable<IAccountCoding> GetAccruedCodings(DateTime? toDate, DateTime? fromDate, PaletteInvoice invoice,
            IAccount account, decimal amount, ICostPool costPool, Project project,
            Accruer accruer)
        {
            try
            {
                // ToList runs the accrual right away so that validation exceptions are raised
                // inside this try rather than later during enumeration.
                return
                    accruer.Accrue(account, invoice.Date, fromDate.Value, toDate.Value, amount, null, costPool,
                        project).ToList();
            }
            catch (EdisonModelValidationException e)
            {
                throw new InvoiceCreationException(e.Message, e, invoice.Series, invoice.InvoiceNumber);
            }
        }

        protected ICostPool GetCostPool(string costPoolId)
        {
            // Only null skips the lookup; an empty string is still passed to the repository.
            return costPoolId == null ? null : _costPoolRepository.Get(_company, costPoolId);
        }

        protected Project GetProject(string projectId)
        {
            return projectId == null ? null : _projectRepository.Get(_company, projectId);
        }

        protected static bool ConsiderSignedIfNotBlocked(bool blocked)
        {
            // Returns true when the row is not blocked and false when it is.
            return !blocked;
        }

        protected static string CalculateExternalId(string series, int invoiceNumber)
        {
            // Series "A" with number 1042 gives "A-1042".
            return $"{series}-{invoiceNumber}";
        }

        protected static PaletteInvoice Transform(IInvoice invoice)
        {
            // Invoices of any other IInvoice type are rejected, because receipts need Series and
            // InvoiceNumber.
            if (invoice is PaletteInvoice) return (PaletteInvoice)invoice;
            throw new ArgumentException("Palette can only work with BaltzarInvoices");
        }
    }
}
