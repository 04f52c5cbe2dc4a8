// Stand-in for Edison's supplier invoice register LEVFAKT.EXD and its validator: saving appends an
// invoice under the next booking number (LA series) while the file is held locked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Edison.Model;

namespace Edison.Repositories.Potens
{
    /// <summary>
    /// Finds a saved invoice of the company, for the validator's checks of invoice references.
    /// </summary>
    public interface IInvoiceFangsrefCheck
    {
        IInvoice Find(Company company, Func<IInvoice, bool> match);
    }

    public class InvoiceRepository : RegisterRepository<IInvoice>, IInvoiceFangsrefCheck
    {
        readonly bool _update;

        /// <summary>
        /// Without update, Save only tells the booking number the invoice would get.
        /// </summary>
        public InvoiceRepository(string edisonDatabasePath, bool update) : base(edisonDatabasePath, "LEVFAKT.EXD", null)
        {
            _update = update;
        }

        /// <summary>
        /// Suppliers, accounts, cost pools and projects are looked up in the company's current
        /// registers, also for the snapshot.
        /// </summary>
        protected override IEnumerable<IInvoice> Read(Company company)
        {
            var current = new Company(company.Id, company.Name);
            var suppliers = new SupplierRepository(_edisonDatabasePath).GetAll(current).ToDictionary(s => s.Id);
            var accounts = new AccountRepository(_edisonDatabasePath).GetAll(current).ToDictionary(a => a.Number);
            var costPools = new CostPoolRepository(_edisonDatabasePath).GetAll(current).ToDictionary(c => c.Id);
            var projects = new ProjectRepository(_edisonDatabasePath).GetAll(current).ToDictionary(p => p.Id);
            var invoices = new List<IInvoice>();
            List<IAccountCoding> codings = null;
            foreach (var c in EdisonFiles.Rows(PathOf(company)))
            {
                if (c[0] == "F")
                {
                    var paymentDate = EdisonFiles.OptionalDate(c[13]);
                    codings = new List<IAccountCoding>();
                    invoices.Add(new Invoice(null, LedgerSeries.Leverantorsfakturor, EdisonFiles.Date(c[2]),
                        EdisonFiles.Decimal(c[10]), EdisonFiles.Decimal(c[9]), c[8], suppliers[c[3]], c[4],
                        EdisonFiles.OptionalDate(c[7]), c[5], c[6], c[11] == "1", c[12], paymentDate.HasValue, paymentDate)
                    {
                        BookingNumber = int.Parse(c[1]),
                        AccountCodings = codings
                    });
                }
                else
                {
                    codings.Add(new AccountCoding(accounts[c[1]], EdisonFiles.Decimal(c[2]), EdisonFiles.Decimal(c[3]),
                        EdisonFiles.Date(c[4]), c[7], c[5] == "" ? null : costPools[c[5]], c[6] == "" ? null : projects[c[6]]));
                }
            }
            return invoices;
        }

        public IInvoice Find(Company company, Func<IInvoice, bool> match)
        {
            return GetAll(company).FirstOrDefault(match);
        }

        /// <summary>
        /// Sets the invoice's BookingNumber to one above the highest in the register and appends
        /// it. A register held by someone else gives EdisonLockFailedException.
        /// </summary>
        public override void Save(IInvoice invoice, Company company)
        {
            var saved = (Invoice)invoice;
            var path = PathOf(company);
            if (!_update)
            {
                saved.BookingNumber = _nextBookingNumber(File.Exists(path) ? File.ReadAllLines(path) : new string[0]);
                return;
            }
            try
            {
                using (var stream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
                {
                    var text = new StreamReader(stream, Encoding.UTF8).ReadToEnd();
                    saved.BookingNumber = _nextBookingNumber(text.Split('\n'));
                    stream.Seek(0, SeekOrigin.End);
                    var writer = new StreamWriter(stream, new UTF8Encoding(false));
                    if (text.Length > 0 && !text.EndsWith("\n")) writer.WriteLine();
                    foreach (var line in saved.Lines()) writer.WriteLine(line);
                    writer.Flush();
                }
            }
            catch (IOException e)
            {
                throw new EdisonLockFailedException("Leverantörsfakturaregistret kunde inte skrivas: " + e.Message);
            }
        }

        static int _nextBookingNumber(IEnumerable<string> lines)
        {
            return lines.Where(l => l.StartsWith("F;")).Select(l => int.Parse(l.Split(';')[1])).DefaultIfEmpty(0).Max() + 1;
        }
    }

    public class InvoiceValidator
    {
        readonly IInvoiceFangsrefCheck _fangsrefCheck;

        public InvoiceValidator(IInvoiceFangsrefCheck fangsrefCheck)
        {
            _fangsrefCheck = fangsrefCheck;
        }

        /// <summary>
        /// Codings that do not balance, a blocked account or a missing project or cost pool that
        /// the account requires give EdisonModelValidationException; a supplier invoice number that
        /// another saved invoice of the supplier has gives EdisonModelValidationWarningException.
        /// </summary>
        public void Validate(IInvoice invoice, Company company)
        {
            var difference = invoice.AccountCodings.Sum(c => c.SekAmount);
            if (difference != 0)
                throw new EdisonModelValidationException(string.Format("Fakturan {0} balanserar inte, differens {1} kr.", invoice.ExternalId, difference));
            foreach (var coding in invoice.AccountCodings)
            {
                var account = coding.Account;
                if (account.Blocked)
                    throw new EdisonModelValidationException(string.Format("Fakturan {0} är konterad på det spärrade kontot {1}.", invoice.ExternalId, account.Number));
                if (account.RequiresProject && coding.Project == null)
                    throw new EdisonModelValidationException(string.Format("Fakturan {0}: konto {1} kräver projekt.", invoice.ExternalId, account.Number));
                if (account.RequiresCostPool && coding.CostPool == null)
                    throw new EdisonModelValidationException(string.Format("Fakturan {0}: konto {1} kräver kostnadsställe.", invoice.ExternalId, account.Number));
            }
            if (!string.IsNullOrEmpty(invoice.SupplierInvoiceId)
                && _fangsrefCheck.Find(company, i => i.Supplier.Id == invoice.Supplier.Id && i.SupplierInvoiceId == invoice.SupplierInvoiceId && i.ExternalId != invoice.ExternalId) != null)
                throw new EdisonModelValidationWarningException(string.Format("Fakturan {0}: leverantören {1} har redan en faktura med fakturanummer {2}.", invoice.ExternalId, invoice.Supplier.Id, invoice.SupplierInvoiceId));
        }

        /// <summary>
        /// True when an invoice with the same external id is saved; the invoice then gets that
        /// invoice's booking number.
        /// </summary>
        public bool InvoiceAlreadyExistsInDraravo(Company company, IInvoice invoice)
        {
            var saved = _fangsrefCheck.Find(company, i => i.ExternalId == invoice.ExternalId);
            if (saved == null) return false;
            ((Invoice)invoice).BookingNumber = saved.BookingNumber;
            return true;
        }
    }
}
