// Stand-in for Edison's supplier invoices (register LEVFAKT.EXD: an F line per invoice followed by
// a K line per coding), their codings, the accruer and the name→value row of incoming invoices.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Edison.Model
{
    public enum LedgerSeries
    {
        Leverantorsfakturor
    }

    /// <summary>
    /// An incoming invoice as name→value pairs.
    /// </summary>
    public class EdisonRow : Dictionary<string, object>
    {
    }

    public interface IAccountCoding
    {
        IAccount Account { get; }
        decimal SekAmount { get; }
        decimal CurrencyAmount { get; }
        DateTime BookingDate { get; }
        string Note { get; }
        ICostPool CostPool { get; }
        Project Project { get; }
    }

    public class AccountCoding : IAccountCoding
    {
        public AccountCoding(IAccount account, decimal sekAmount, decimal currencyAmount, DateTime bookingDate,
            string note, ICostPool costPool, Project project)
        {
            Account = account;
            SekAmount = sekAmount;
            CurrencyAmount = currencyAmount;
            BookingDate = bookingDate;
            Note = note;
            CostPool = costPool;
            Project = project;
        }

        public IAccount Account { get; }
        public decimal SekAmount { get; }
        public decimal CurrencyAmount { get; }
        public DateTime BookingDate { get; }
        public string Note { get; }
        public ICostPool CostPool { get; }
        public Project Project { get; }
    }

    public interface IInvoice : IComparable<IInvoice>, IAmMatchable
    {
        /// <summary>
        /// The key: the invoice's number in the supplier invoice series (LA).
        /// </summary>
        int BookingNumber { get; }
        DateTime Date { get; }
        /// <summary>
        /// "Series-Number" for an invoice that came from Palette, else empty.
        /// </summary>
        string ExternalId { get; }
        string SupplierInvoiceId { get; }
        DateTime? PaymentDate { get; }
        ISupplier Supplier { get; }
        IEnumerable<IAccountCoding> AccountCodings { get; }
    }

    public class Invoice : IInvoice
    {
        /// <summary>
        /// The fiscal year and ledger series are those the caller books in; this stand-in keeps
        /// one supplier invoice series per company.
        /// </summary>
        public Invoice(IFiscalYear fiscalYear, LedgerSeries ledgerSeries, DateTime date, decimal sekAmount,
            decimal currencyAmount, string currency, ISupplier supplier, string externalId, DateTime? dueDate,
            string supplierInvoiceId, string ocrNumber, bool signed, string signedBy, bool payedInFull,
            DateTime? lastPaymentDate)
        {
            Date = date;
            SekAmount = sekAmount;
            CurrencyAmount = currencyAmount;
            Currency = currency;
            Supplier = supplier;
            ExternalId = externalId ?? "";
            DueDate = dueDate;
            SupplierInvoiceId = supplierInvoiceId;
            OcrNumber = ocrNumber;
            Signed = signed;
            SignedBy = signedBy;
            PaymentDate = payedInFull ? lastPaymentDate : null;
            AccountCodings = new List<IAccountCoding>();
        }

        public int BookingNumber { get; internal set; }
        public string Key { get { return BookingNumber.ToString(EdisonFiles.Invariant); } }
        public DateTime Date { get; }
        public decimal SekAmount { get; }
        public decimal CurrencyAmount { get; }
        public string Currency { get; }
        public ISupplier Supplier { get; }
        public string ExternalId { get; }
        public DateTime? DueDate { get; }
        public string SupplierInvoiceId { get; }
        public string OcrNumber { get; }
        public bool Signed { get; }
        public string SignedBy { get; }
        public DateTime? PaymentDate { get; }
        public IEnumerable<IAccountCoding> AccountCodings { get; set; }

        /// <summary>
        /// SEK per currency unit, to two decimals; a rate of 0.00 is not allowed.
        /// </summary>
        public decimal Rate
        {
            get
            {
                var rate = CurrencyAmount == 0 ? 0 : Math.Round(SekAmount / CurrencyAmount, 2);
                if (rate == 0) throw new ArgumentOutOfRangeException("Rate", "0.00 är en otillåten valutakurs.");
                return rate;
            }
        }

        /// <summary>
        /// Adds the credit on the supplier's debt account that balances the cost codings against
        /// the invoice amount.
        /// </summary>
        public void BalanceAccountCodings()
        {
            AccountCodings = AccountCodings.Concat(new IAccountCoding[]
            {
                new AccountCoding(new Account(Supplier.DebtAccount, "", "0", "0", "0"), -SekAmount, -CurrencyAmount, Date, null, null, null)
            }).ToList();
        }

        public int CompareTo(IInvoice other)
        {
            return BookingNumber.CompareTo(other.BookingNumber);
        }

        /// <summary>
        /// The invoice's lines in LEVFAKT.EXD: the F line, then a K line per coding.
        /// </summary>
        internal IEnumerable<string> Lines()
        {
            var f = EdisonFiles.Invariant;
            yield return string.Join(";", "F", Key, EdisonFiles.Text(Date), Supplier.Id, EdisonFiles.Text(ExternalId),
                EdisonFiles.Text(SupplierInvoiceId), EdisonFiles.Text(OcrNumber), EdisonFiles.Text(DueDate),
                Currency, CurrencyAmount.ToString(f), SekAmount.ToString(f), Signed ? "1" : "0",
                EdisonFiles.Text(SignedBy), EdisonFiles.Text(PaymentDate));
            foreach (var coding in AccountCodings)
            {
                yield return string.Join(";", "K", coding.Account.Number, coding.SekAmount.ToString(f),
                    coding.CurrencyAmount.ToString(f), EdisonFiles.Text(coding.BookingDate),
                    coding.CostPool == null ? "" : coding.CostPool.Id, coding.Project == null ? "" : coding.Project.Id,
                    EdisonFiles.Text(coding.Note));
            }
        }

        public override bool Equals(object obj)
        {
            var other = obj as Invoice;
            return other != null && Lines().SequenceEqual(other.Lines());
        }

        public override int GetHashCode()
        {
            return BookingNumber;
        }

        public override string ToString()
        {
            return string.Format("LA:{0} {1} {2}", BookingNumber, Supplier.Name, SupplierInvoiceId);
        }
    }

    public class Accruer
    {
        /// <summary>
        /// Splits the amount over the calendar months from–to, one coding a month: the first on
        /// the from date, the others on the first of their month; rounding öre go to the last.
        /// The invoice date does not move the split.
        /// </summary>
        public IEnumerable<IAccountCoding> Accrue(IAccount account, DateTime invoiceDate, DateTime from, DateTime to,
            decimal amount, string note, ICostPool costPool, Project project)
        {
            if (to < from)
                throw new EdisonModelValidationException(string.Format("Periodiseringens slutdatum {0} ligger före dess startdatum {1}.", EdisonFiles.Text(to), EdisonFiles.Text(from)));
            var months = (to.Year - from.Year) * 12 + to.Month - from.Month + 1;
            var share = Math.Round(amount / months, 2);
            for (var i = 0; i < months; i++)
            {
                var bookingDate = i == 0 ? from.Date : new DateTime(from.Year, from.Month, 1).AddMonths(i);
                var sekAmount = i == months - 1 ? amount - share * (months - 1) : share;
                yield return new AccountCoding(account, sekAmount, sekAmount, bookingDate, note, costPool, project);
            }
        }
    }
}
