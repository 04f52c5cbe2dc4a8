/*
 * Tests that run PaletteFactory against a fake Palette client and against repositories over a
 * sample Edison folder. In the queue tests, invoice items go into the fake's Queue and are read
 * through GetRALTAVEXRepository(true).GetInvoicesInQueue. In the writer tests, a
 * GetDifferenceWriter<T> call records exactly one item in the fake's Sent list. The JobResult and
 * the fake's Sent list are shared by every call inside one test. The constructor's container setup
 * has to be in place before any test calls the factory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Edison.Model;
using Edison.Repositories.Potens;
using log4net;
using OBVATOR.Core;
using OBVATOR.DraraRex.Palette;
using OBVATOR.DraraRex.Palette.WebService.ServiceClients;
using OBVATOR.DraraRex.PaletteWebService;
using StructureMap;
using Xunit;
using static System.FormattableString;
using AccountCoding = OBVATOR.DraraRex.PaletteWebService.AccountCoding;

namespace OBVATOR.Tests
{
    /// <summary>
    /// The Palette side of DraraRex: PaletteFactory with its repository, adapter and difference writers over a
    /// Palette client double, on a copy of the sample Edison folder (company 100, Palette company BG2test).
    /// </summary>
    public class DraraRexTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder copy, which
        /// Dispose removes again.
        /// </summary>
        readonly SampleFolder _edison = new SampleFolder();
        /// <summary>
        /// One object is both the client factory and the client, so Sent collects every item the
        /// factory sends during a test.
        /// </summary>
        readonly FakePaletteClient _client = new FakePaletteClient();
        /// <summary>
        /// Shared by every factory call in a test; the queue tests check its HasDamagedInvoices
        /// flag.
        /// </summary>
        readonly JobResult _result = new JobResult();
        readonly Company _company = new Company("100", "Exempelbolaget AB");
        /// <summary>
        /// The Palette company argument, BG2test, is the only company the fake returns a queue for.
        /// </summary>
        readonly PaletteFactory _factory = PaletteFactory.CreateSoapFactory("http://127.0.0.1:1/", "BG2test", "100", "PALETTE", "edisonintegration", "hemligt");

        public DraraRexTests()
        {
            // What Configurator registers for a company, with the client double as the Palette client factory.
            var path = _edison.Path;
            var client = _client;
            // ObjectFactory is static, so this runs again for each test instance and replaces the
            // previous test's registrations.
            ObjectFactory.Initialize(x =>
            {
                // Registering the instance itself means every client the factory asks for is this
                // same double.
                x.ForRequestedType<IPaletteClientFactory>().TheDefault.Is.Object(client);
                x.ForRequestedType<ILog>().TheDefault.Is.Object(LogManager.GetLogger(typeof(DraraRexTests)));
                // All the repositories read the same folder copy, so the factory sees the data the
                // tests load directly.
                x.ForRequestedType<ICompanyRepository>().TheDefault.Is.Object(new CompanyRepository(path));
                x.ForRequestedType<IFiscalYearRepository>().TheDefault.Is.Object(new FiscalYearRepository(path));
                x.ForRequestedType<IRepository<IAccount>>().TheDefault.Is.Object(new AccountRepository(path));
                x.ForRequestedType<IRepository<ISupplier>>().TheDefault.Is.Object(new SupplierRepository(path));
                x.ForRequestedType<IRepository<ICostPool>>().TheDefault.Is.Object(new CostPoolRepository(path));
                x.ForRequestedType<IRepository<Project>>().TheDefault.Is.Object(new ProjectRepository(path));
            });
        }

        public void Dispose()
        {
            _edison.Dispose();
        }

        /// <summary>
        /// Each row spoils invoice 2 of the queue 1, 2, 3: invoices 1 and 3 come through with no receipt, invoice 2
        /// is left out, reported damaged, with a Fail receipt holding the error (none when its number can't be read).
        /// </summary>
        public static TheoryData<Action<InvoiceItem>, string> BadRows => new TheoryData<Action<InvoiceItem>, string>
        {
            // PaletteWebServiceAdapter._convertInvoiceItemsIntoRows
            { i => i.InvoiceNo = "2a", null },
            { i => i.Blocked = "kanske", "blockerad" },
            { i => i.SupplierInvoiceNo = "F234567890123456", "längre än 15 tecken" },
            { i => i.PayReference = "1234", "ogiltigt ocr-nummer" },
            { i => i.Supplier = " ", "leverantör" },
            { i => i.AccountCoding[0].Account = "", "kontonr" },
            { i => i.AccountCoding = null, "Object reference not set to an instance of an object" },
            // PaletteRepository's coding checks
            { i => i.AccountCoding[0].Currency = "EUR", "Valutakod" },
            { i => Allocate(i.AccountCoding[0], new DateTime(2026, 3, 1), null), "endast till- ELLER fråndatum" },
            { i => Allocate(i.AccountCoding[0], new DateTime(2025, 12, 1), new DateTime(2026, 2, 28)), "utanför Edisons öppna räkenskapsår" },
            { i => i.AccountCoding[0].BaseAmount = 400m, "Valutakurs för konteringsrader" },
            { i => i.BaseAmount = i.AccountCoding[0].BaseAmount = 0m, "0.00 är en otillåten valutakurs" },
        };

        [Theory]
        [MemberData(nameof(BadRows))]
        public void BadInvoiceRowGetsFailReceiptWhileGoodRowsPass(Action<InvoiceItem> spoil, string error)
        {
            // Only the middle item is spoiled, so the test can tell that one bad row doesn't stop
            // the rows around it.
            _client.Queue = new[] { Item(1), Item(2, spoil), Item(3) };

            // ToList runs the whole read before the test inspects the client's Sent list.
            var invoices = _factory.GetRALTAVEXRepository(true).GetInvoicesInQueue(_result).ToList();

            // ExternalId is series-number, for example series "1" and invoice 2 give "1-2", which
            // must be missing here.
            Assert.Equal(new[] { "1-1", "1-3" }, invoices.Select(i => i.ExternalId));
            // Cast throws if anything other than a receipt was sent, so this also checks that no
            // other call reached the client.
            var receipts = _client.Sent.Cast<InvoiceReceiptItem>().ToList();
            if (error == null)
            {
                // A null error is the row whose invoice number can't be read, so there is nothing
                // to address a receipt to.
                Assert.Empty(receipts);
            }
            else
            {
                var receipt = Assert.Single(receipts);
                Assert.Equal(("1", "2", "2"), (receipt.InvoiceSeries, receipt.InvoiceNo, receipt.QueueStatus));
                Assert.Contains(error, receipt.ErrorText);
            }
            // The flag is set whether or not a receipt could be sent.
            Assert.True(_result.HasDamagedInvoices);
        }

        [Fact]
        public void GoodRowsBecomeInvoicesWithTheirCodings()
        {
            _client.Queue = new[]
            {
                Item(1, i => i.SupplierInvoiceNo = i.PayReference = "1234567890123452"),
                Item(2, i => i.AccountCoding = new[]
                {
                    new AccountCoding { Account = "5010", Currency = "SEK", Amount = 300m, BaseAmount = 300m, Object2 = "10" },
                    Allocate(new AccountCoding { Account = "4010", Currency = "SEK", Amount = 200m, BaseAmount = 200m, Object1 = "P1" },
                        new DateTime(2026, 3, 1), new DateTime(2026, 5, 31))
                })
            };

            var invoices = _factory.GetRALTAVEXRepository(true).GetInvoicesInQueue(_result).Cast<PaletteInvoice>().ToList();

            // Neither good invoice may mark the run as damaged or trigger a receipt.
            Assert.False(_result.HasDamagedInvoices);
            Assert.Empty(_client.Sent);
            Assert.Equal("123456789012345", invoices[0].SupplierInvoiceId);
            // The 200 on 4010 is split over three months, 66.67 + 66.67 + 66.66, and each part is
            // booked on the first of its month. The 2440 row of -500 balances the invoice on its
            // invoice date. Object2 comes out as the cost pool and Object1 as the project; a
            // missing one prints as empty text.
            Assert.Equal(new[]
            {
                "5010 300 03-02 10 ", "4010 66.67 03-01  P1", "4010 66.67 04-01  P1", "4010 66.66 05-01  P1", "2440 -500 03-02  "
            }, invoices[1].AccountCodings.Select(c => Invariant($"{c.Account.Number} {c.SekAmount} {c.BookingDate:MM-dd} {c.CostPool?.Id} {c.Project?.Id}")));
        }

        [Fact]
        public void EachWriterSendsItsRegistersCall()
        {
            var path = _edison.Path;
            var accounts = new AccountRepository(path);
            // A new account that uses Object1 but not Object2 is sent with no ValidTo.
            var account = Sent<AccountItem>(() => Writer<IAccount>().New(accounts.Get(_company, "4010"), _result));
            Assert.Equal(("BG2test", "4010", "1", "0", false), (account.Company, account.Account, account.UseObject1, account.UseObject2, account.ValidToSpecified));
            // Whatever separates 6991 from 4010 comes from the sample data; here even New sends it
            // closed as of today.
            Assert.Equal(DateTime.Today, Sent<AccountItem>(() => Writer<IAccount>().New(accounts.Get(_company, "6991"), _result)).ValidTo);
            Assert.Equal(DateTime.Today, Sent<AccountItem>(() => Writer<IAccount>().Removed(accounts.Get(_company, "6110"), _result)).ValidTo);

            var costPool = new CostPoolRepository(path).Get(_company, "10");
            // Cost pools go out as object type "2", the same as Object2 in the invoice codings.
            var pool = Sent<ObjectItem>(() => Writer<ICostPool>().New(costPool, _result));
            Assert.Equal(("2", "10", false), (pool.ObjectTypeNo, pool.Object, pool.ValidToSpecified));
            Assert.Equal(DateTime.Today, Sent<ObjectItem>(() => Writer<ICostPool>().Removed(costPool, _result)).ValidTo);

            var project = new ProjectRepository(path).Get(_company, "P1");
            // Updated still sends, even though the old and new project are the same object;
            // projects are object type "1".
            var projectItem = Sent<ObjectItem>(() => Writer<Project>().Updated(project, project, _result));
            Assert.Equal(("1", "P1", false), (projectItem.ObjectTypeNo, projectItem.Object, projectItem.ValidToSpecified));
            Assert.Equal(DateTime.Today, Sent<ObjectItem>(() => Writer<Project>().Removed(project, _result)).ValidTo);

            var currency = Sent<CurrencyItem>(() => Writer<Currency>().New(new CurrencyRepository(path).Get(_company, "EUR"), _result));
            Assert.Equal(("SEK", "EUR", 11.25m, new DateTime(2026, 1, 2)), (currency.BaseCurrency, currency.Currency, currency.BuyingRate, currency.FromAccountCodingDate));

            // Period "202601" is split into year 2026 and period 1.
            var period = Sent<PeriodItem>(() => Writer<Period>().New(new PeriodRepository(path).Get(_company, "202601"), _result));
            Assert.Equal(("2026", "1", "1"), (period.Year, period.Period, period.Closed));

            var vat = Sent<VatCodeItem>(() => Writer<VatInformation>().New(new VatRepository(path).Get(_company, "MP1"), _result));
            Assert.Equal(("MP1", "2641", 25m), (vat.VatCode, vat.Account, vat.Percentage));

            var supplier = Sent<SupplierItem>(() => Writer<ISupplier>().New(new SupplierRepository(path).Get(_company, "1A"), _result));
            Assert.Equal(("1A", "6110", "123-4567", "0"), (supplier.Supplier, supplier.CostAccount, supplier.SupplierBankAccount.Single().BankAccount, supplier.Blocked));
        }

        [Fact]
        public void RemovedCurrencyAndReadOnlyRunSendNothing()
        {
            // A removed currency returns false and sends nothing.
            Assert.False(Writer<Currency>().Removed(new CurrencyRepository(_edison.Path).Get(_company, "EUR"), _result));
            // The fake ignores the update flag, so sending nothing here depends on the writer
            // itself when update is false.
            Writer<IAccount>(false).New(new AccountRepository(_edison.Path).Get(_company, "6110"), _result);
            Assert.Empty(_client.Sent);
        }

        [Theory]
        [InlineData("1-7", true, "1 7 2026-02-27")]
        [InlineData("1-7", false, null)]
        [InlineData("", true, null)]
        public void InvoiceWriterSendsPaymentDateOnlyForPaidInvoiceFromPalette(string externalId, bool paid, string sent)
        {
            // The paid flag and the final date, 2026-02-27, are the inputs this theory varies and
            // checks.
            var invoice = new Invoice(null, LedgerSeries.Leverantorsfakturor, new DateTime(2026, 2, 1), 100m, 100m, "SEK",
                new SupplierRepository(_edison.Path).Get(_company, "1A"), externalId, null, "F7", "", true, "ABC", paid, new DateTime(2026, 2, 27));

            // The writer returns true exactly when it sent a payment date.
            Assert.Equal(sent != null, Writer<IInvoice>().Updated(invoice, invoice, _result));
            // Series and number come from ExternalId, so "1-7" gives "1 7". SingleOrDefault gives
            // null when nothing was sent and fails on more than one item.
            Assert.Equal(sent, _client.Sent.Cast<InvoicePaymentDateItem>().Select(d => $"{d.InvoiceSeries} {d.InvoiceNo} {d.PaymentDate:yyyy-MM-dd}").SingleOrDefault());
        }

        IDifferenceWriter<T> Writer<T>(bool update = true)
        {
            // By default the writer may send; passing false gives the read-only writer.
            return _factory.GetDifferenceWriter<T>(update);
        }

        T Sent<T>(Func<bool> write)
        {
            // Clearing first means calls made earlier in the same test don't count.
            _client.Sent.Clear();
            Assert.True(write());
            // The write must send exactly one item, and that item must have the expected type.
            return Assert.IsType<T>(Assert.Single(_client.Sent));
        }

        static InvoiceItem Item(int number, Action<InvoiceItem> change = null)
        {
            // The defaults form a valid invoice: a 500 SEK total matched by one 500 coding on
            // account 6110, dated 2026-03-02.
            var item = new InvoiceItem
            {
                InvoiceSeries = "1", InvoiceNo = number.ToString(), Blocked = "False", Supplier = "1A", SupplierInvoiceNo = "F" + number,
                InvoiceDate = new DateTime(2026, 3, 2), DueDate = new DateTime(2026, 4, 1), Currency = "SEK", Amount = 500m, BaseAmount = 500m,
                AccountCoding = new[] { new AccountCoding { Account = "6110", Currency = "SEK", Amount = 500m, BaseAmount = 500m } }
            };
            // The change runs after the defaults, so each spoiler overrides just one field.
            change?.Invoke(item);
            return item;
        }

        static AccountCoding Allocate(AccountCoding coding, DateTime? from, DateTime? to)
        {
            // A DateTime can't be null, so a missing date is stored as default(DateTime). The
            // matching Specified flag is what marks it absent when the item is serialized.
            coding.AllocateFromDate = from ?? default(DateTime);
            coding.AllocateFromDateSpecified = from.HasValue;
            coding.AllocateToDate = to ?? default(DateTime);
            coding.AllocateToDateSpecified = to.HasValue;
            return coding;
        }

        /// <summary>
        /// Palette as the adapter sees it: hands out BG2test's queue and records every item sent.
        /// </summary>
        class FakePaletteClient : IPaletteClient, IPaletteClientFactory
        {
            /// <summary>
            /// Starts empty, so a test that sets no queue reads no invoices.
            /// </summary>
            public InvoiceItem[] Queue = new InvoiceItem[0];
            public readonly List<object> Sent = new List<object>();

            /// <summary>
            /// Returns itself whatever arguments it gets, so the update flag never reaches the
            /// fake.
            /// </summary>
            public IPaletteClient CreatePaletteClient(string uri, string database, string username, string password, bool update, ILog log) => this;
            /// <summary>
            /// The tests never call these two, and any call to them fails the test.
            /// </summary>
            public string GetPaletteVersion() => throw new NotSupportedException();
            public string[] ListCompanies() => throw new NotSupportedException();
            /// <summary>
            /// Any other company gets an empty queue, so a wrong company argument shows up as no
            /// invoices.
            /// </summary>
            public InvoiceItem[] ListInvoicesReadyForFinalRecordingERP(string companyId) => companyId == "BG2test" ? Queue : new InvoiceItem[0];
            /// <summary>
            /// Each send method just records its item in order, with nothing returned to the
            /// caller.
            /// </summary>
            public void InvoiceReply(InvoiceReceiptItem receipt) => Sent.Add(receipt);
            public void InvoicePaymentDate(InvoicePaymentDateItem paymentDate) => Sent.Add(paymentDate);
            public void InsertAccount(AccountItem account) => Sent.Add(account);
            public void InsertObject(ObjectItem @object) => Sent.Add(@object);
            public void InsertCurrency(CurrencyItem currency) => Sent.Add(currency);
            public void InsertPeriod(PeriodItem period) => Sent.Add(period);
            public void InsertVatCode(VatCodeItem vatCode) => Sent.Add(vatCode);
            public void InsertSupplier(SupplierItem supplier) => Sent.Add(supplier);
            public void InsertInvoice(InvoiceItem invoice) => Sent.Add(invoice);
        }
    }
}
