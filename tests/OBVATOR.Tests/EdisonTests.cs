using System;
using System.Collections.Generic;
using System.IO;
using Edison.Model;
using Edison.Repositories.Potens;
using Xunit;

namespace OBVATOR.Tests
{
    /// <summary>
    /// The rules of the Edison data folder that a sync job rests on, on a copy of the sample folder.
    /// </summary>
    public class EdisonTests : IDisposable
    {
        readonly string _root = Path.Combine(Path.GetTempPath(), "obvator-edison-" + Guid.NewGuid().ToString("N"));
        readonly Company _company = new Company("100", "Exempelbolaget AB");

        public EdisonTests()
        {
            var sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample");
            foreach (var file in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(_root, file.Substring(sample.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        [Fact]
        public void ChangedRegisterDiffersFromSnapshotUntilSynchronized()
        {
            var accounts = new AccountRepository(_root);
            var snapshot = new SnapshotCompany(_company);
            accounts.SyncronizeTable(_company, snapshot);
            Assert.Equal(accounts.GetTimestamp(_company), accounts.GetTimestamp(snapshot));
            Assert.Equal(accounts.GetDigest(_company, false), accounts.GetDigest(snapshot, true));

            File.AppendAllText(Path.Combine(_root, "100", "KONTO.EXD"), "7010;Löner;0;0;0\n");
            Assert.NotEqual(accounts.GetTimestamp(_company), accounts.GetTimestamp(snapshot));
            Assert.NotEqual(accounts.GetDigest(_company, false), accounts.GetDigest(snapshot, true));

            accounts.SyncronizeTable(_company, snapshot);
            Assert.Equal(accounts.GetTimestamp(_company), accounts.GetTimestamp(snapshot));
            Assert.Equal(accounts.GetDigest(_company, false), accounts.GetDigest(snapshot, true));
        }

        [Fact]
        public void UnknownCompanyIsAnArgumentException()
        {
            Assert.Throws<ArgumentException>(() => new CompanyRepository(_root).Get("999"));
        }

        [Fact]
        public void SavedInvoiceGetsNextBookingNumberAndIsFoundAgain()
        {
            var validator = new InvoiceValidator(new InvoiceRepository(_root, true));
            Assert.False(validator.InvoiceAlreadyExistsInDraravo(_company, _invoice()));

            var invoice = _invoice();
            new InvoiceRepository(_root, true).Save(invoice, _company);
            Assert.Equal(2, invoice.BookingNumber);

            var again = _invoice();
            Assert.True(validator.InvoiceAlreadyExistsInDraravo(_company, again));
            Assert.Equal(2, again.BookingNumber);
        }

        [Fact]
        public void LockedPeriodIsReportedLocked()
        {
            var checker = new PeriodLockChecker(_root);
            Assert.True(checker.PeriodIsLocked(_company, new DateTime(2026, 1, 15)));
            Assert.False(checker.PeriodIsLocked(_company, new DateTime(2026, 2, 15)));
        }

        Invoice _invoice()
        {
            var supplier = new SupplierRepository(_root).Get(_company, "1A");
            var invoice = new Invoice(null, LedgerSeries.Leverantorsfakturor, new DateTime(2026, 3, 2), 500m, 500m, "SEK",
                supplier, "1-42", new DateTime(2026, 4, 1), "F42", "", true, "ABC", false, null);
            invoice.AccountCodings = new List<IAccountCoding>
            {
                new AccountCoding(new AccountRepository(_root).Get(_company, "6110"), 500m, 500m, invoice.Date, "", null, null)
            };
            invoice.BalanceAccountCodings();
            return invoice;
        }
    }
}
