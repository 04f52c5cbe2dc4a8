/*
 * Wraps a Palette client for two jobs: it turns the queue of invoices ready for final recording
 * into EdisonRow dictionaries, and it sends master data and receipts back to the service.
 * GetInvoicesFromQueue fetches InvoiceItem objects. _convertInvoiceItemsIntoRows checks each one
 * and stores its values under the keys that PaletteRepository reads. A failing invoice is reported
 * to jobResult, logged and, when its number parsed, answered through InvoiceQueue_Reciept. The
 * client and the _update flag are both set once in the constructor. Each writer then builds one
 * service item, formats numbers with the invariant culture and sends it in a single client call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Edison.Model;
using OBVATOR.DraraRex.Palette.WebService.ServiceClients;
using OBVATOR.DraraRex.PaletteWebService;
using OBVATOR.DraraRex.Validation;
using log4net;

namespace OBVATOR.DraraRex.Palette
{
    public class PaletteWebServiceAdapter : IPaletteAdapter
    {
        /// <summary>
        /// Created once in the constructor and used by every service call. The update flag is
        /// passed to the factory as well, so the client receives it alongside this adapter.
        /// </summary>
        private readonly IPaletteClient _paletteClient;
        private readonly ILog _log;
        /// <summary>
        /// When false, every write and receipt method returns without calling the service, so a run
        /// is read-only. Invoice_UpdatePaymentDate and InsertInvoice ignore this flag.
        /// </summary>
        private bool _update;

        /// <summary>
        /// The connection details go straight to the factory and are not kept here. Only the
        /// client, the log and the update flag stay in fields.
        /// </summary>
        public PaletteWebServiceAdapter(IPaletteClientFactory clientFactory, string uri, string database, string username, string password, ILog log, bool update)
        {
            _paletteClient = clientFactory.CreatePaletteClient(uri, database, username, password, update, log);
            _log = log;
            _update = update;
        }

        public string GetPaletteVersion()
        {
            return _paletteClient.GetPaletteVersion();
        }

        /// <summary>
        /// Only NotTransfered is handled; any other status throws NotImplementedException before
        /// the service is called. The returned rows have already been checked, so invoices that
        /// failed conversion are absent from the result rather than marked.
        /// </summary>
        public IEnumerable<EdisonRow> GetInvoicesFromQueue(string companyId, Status withStatus, IJobResult jobResult)
        {
            if (withStatus != Status.NotTransfered)
                throw new NotImplementedException();

            InvoiceItem[] serviceInvoices = _paletteClient.ListInvoicesReadyForFinalRecordingERP(companyId);
            // This throws if the service returns a null array.
            return _convertInvoiceItemsIntoRows(serviceInvoices.ToList(), jobResult);
        }

        /// <summary>
        /// companyId is matched against the names the service lists. CheckConnection in
        /// PaletteRepository throws when this returns zero rows.
        /// </summary>
        public IEnumerable<EdisonRow> GetCompanyList(string companyId)
        {
            var companyIds = _paletteClient.ListCompanies();

            // Names are compared with ordinal, case-sensitive equality. Each match becomes an
            // empty row, so only the count is meaningful to the caller.
            var companies = companyIds
                .Where(company => string.CompareOrdinal(company, companyId) == 0)
                .Select(company => new EdisonRow()).ToList();
            return companies.AsEnumerable();
        }

        /// <summary>
        /// Sends one receipt per call. Failure callers pass 0 as bookingNumber, so VoucherNo goes
        /// out as "0". The integer value of the Status enum is sent as text in QueueStatus.
        /// </summary>
        public void InvoiceQueue_Reciept(string invoiceSeries, int invoiceNo, int bookingNumber, Status status, string errorText)
        {
            // Returning here also skips the ErrorFormat log below, so a failed invoice in a
            // read-only run is not logged by this method.
            if (!_update)
                return;
            // errorText is used as a format string, so braces in the message can make the logging
            // call throw.
            if (status == Status.Fail)
                _log.ErrorFormat(errorText);
            var invoiceReceiptItem = new InvoiceReceiptItem()
            {
                InvoiceSeries = invoiceSeries,
                InvoiceNo = invoiceNo.ToString(CultureInfo.InvariantCulture),
                VoucherSeries = "LA",
                VoucherNo = bookingNumber.ToString(CultureInfo.InvariantCulture),
                Status = "4",
                QueueStatus = ((int)status).ToString(CultureInfo.InvariantCulture),
                ErrorText = errorText
            };

            _paletteClient.InvoiceReply(invoiceReceiptItem);
        }

        /// <summary>
        /// Counts by fetching the whole ready list again. The count includes invoices that would
        /// later fail conversion in _convertInvoiceItemsIntoRows.
        /// </summary>
        public int NumberOfInvoicesInQueue(string baltzarCompanyId)
        {
            var serviceInvoices = _paletteClient.ListInvoicesReadyForFinalRecordingERP(baltzarCompanyId);
            return serviceInvoices.Length;
        }

        /// <summary>
        /// useObject1 and useObject2 go out as invariant-culture text; for example, 1 becomes "1".
        /// </summary>
        public void AccountQueue_Write(string company, string account, string name,
            int useObject1, int useObject2, DateTime? validTo)
        {
            if (!_update)
                return;
            var serviceAccount = new AccountItem
            {
                Account = account,
                Company = company,
                UseObject1 = useObject1.ToString(CultureInfo.InvariantCulture),
                UseObject2 = useObject2.ToString(CultureInfo.InvariantCulture),
                Name = name,
                KeyType = "1"
            };
            // The Specified flag is set together with the value, following the XmlSerializer
            // pattern in which a false flag leaves the optional field out. With a null validTo,
            // ValidToSpecified keeps its default value.
            if (validTo != null)
            {
                serviceAccount.ValidTo = validTo.Value;
                serviceAccount.ValidToSpecified = true;
            }
            _paletteClient.InsertAccount(serviceAccount);
        }

        public void ObjectQueue_Write(string companyId, int objectTypeNo, string @object, string name, DateTime? validTo)
        {
            if (!_update)
                return;
            var serviceObject = new ObjectItem
            {
                Company = companyId,
                ObjectTypeNo = objectTypeNo.ToString(CultureInfo.InvariantCulture),
                Object = @object,
                Name = name,
                KeyType = "1"
            };
            if (validTo != null)
            {
                serviceObject.ValidTo = validTo.Value;
                serviceObject.ValidToSpecified = true;
            }
            _paletteClient.InsertObject(serviceObject);
        }

        public void CurrencyQueue_Write(string companyId, string baseCurrency, string currency, double? buyingRate,
            int queueStatus, DateTime fromAccountCodingDate)
        {
            if (!_update)
                return;
            // FromAccountCodingDateSpecified is always true because fromAccountCodingDate is not
            // nullable.
            var currencyItem = new CurrencyItem { Company = companyId, BaseCurrency = baseCurrency, Currency = currency, FromAccountCodingDate = fromAccountCodingDate, FromAccountCodingDateSpecified = true, KeyType = "1" };
            // A missing rate is sent as 1.0. The double value is converted to decimal.
            if (buyingRate != null)
                currencyItem.BuyingRate = (decimal)buyingRate;
            else
                currencyItem.BuyingRate = 1.0m;
            // Reached only after the double-to-decimal cast above. A NaN, infinite or out-of-range
            // buyingRate makes that cast throw OverflowException, so nothing is sent.
            _paletteClient.InsertCurrency(currencyItem);
        }

        /// <summary>
        /// Returns true whenever an item was sent. The item is built before the DBNull check and is
        /// simply dropped when that check returns false.
        /// </summary>
        public bool Invoice_UpdatePaymentDate(string serie, int invoiceNo, object dateOrNull)
        {
            var paymentDateItem = new InvoicePaymentDateItem { InvoiceSeries = serie, InvoiceNo = invoiceNo.ToString(CultureInfo.InvariantCulture) };
            DateTime? date = null;
            // DBNull returns false without calling the service. Null, or a value that is not a
            // DateTime, still sends an item, just without a payment date.
            if (DBNull.Value == dateOrNull) return false;
            // The "as" cast unboxes a boxed DateTime and gives null for any other type, so a
            // string date is sent as no date.
            if (dateOrNull != null)
                date = dateOrNull as DateTime?;
            if (date != null) paymentDateItem.PaymentDate = date.Value;
            _paletteClient.InvoicePaymentDate(paymentDateItem);
            return true;
        }

        /// <summary>
        /// closed maps to "1" or "0", and year and period go out as invariant text; for example,
        /// period 3 becomes "3".
        /// </summary>
        public void PeriodQueue_Write(string company, int year, int period, string name, DateTime startDate,
            DateTime endDate, bool closed)
        {
            if (!_update)
                return;
            var servicePeriod = new PeriodItem
            {
                Closed = closed ? "1" : "0",
                Company = company,
                StartDate = startDate,
                EndDate = endDate,
                Name = name,
                Period = period.ToString(CultureInfo.InvariantCulture),
                Year = year.ToString(CultureInfo.InvariantCulture),
                KeyType = "1"
            };

            _paletteClient.InsertPeriod(servicePeriod);
        }

        /// <summary>
        /// percentage is cast from double to decimal, so 25.0 is sent as 25m. PercentageSpecified
        /// is always set, so the value is always included.
        /// </summary>
        public void VatCodeQueue_Write(string companyId, string vatCode, string name, string account, double percentage)
        {
            if (!_update)
                return;
            var serviceVatCode = new VatCodeItem
            {
                Account = account,
                Company = companyId,
                VatCode = vatCode,
                Name = name,
                Percentage = (decimal) percentage,
                PercentageSpecified = true,
                KeyType = "1"
            };

            _paletteClient.InsertVatCode(serviceVatCode);
        }

        /// <summary>
        /// The update check comes before validation, so in a read-only run a supplier with no cost
        /// account raises no WarnException. The same orgNr is sent as both VatNo and
        /// CorporateIdentityNo.
        /// </summary>
        public void SupplierQueue_Write(string company, string supplier, string name, int type, string orgNr,
                                        string bgNr, string pgNr, string graceDays, string currency,
                                        string debtAccount, string costAccount, string vatCode, bool? blocked)
        {
            if (!_update)
                return;

            // A missing cost account is only allowed for a blocked supplier. Otherwise a
            // WarnException is thrown before anything is sent.
            if (string.IsNullOrWhiteSpace(costAccount))
            {
                if (blocked == null || !(bool)blocked)
                {
                    throw new WarnException("Leverantören \"" + supplier + " - " + name + "\" saknar kostnadskonto.");
                }
            }

            // Example: with both bgNr and pgNr given, the array holds BankGiro (Default "True")
            // and then PlusGiro ("False"). With only pgNr it holds PlusGiro ("True"). With neither
            // it is sent as an empty array, not null.
            var bankAccounts = new List<SupplierBankAccount>();
            if (!string.IsNullOrWhiteSpace(bgNr))
            {
                bankAccounts.Add(
                    new SupplierBankAccount
                    {
                        BankAccount = bgNr,
                        Name = "BankGiro",
                        Default = "True"
                    });
            }
            // PlusGiro is marked as the default only when there is no BankGiro account. This order
            // makes BankGiro win when both exist.
            if (!string.IsNullOrWhiteSpace(pgNr))
            {
                bankAccounts.Add(
                    new SupplierBankAccount
                    {
                        BankAccount = pgNr,
                        Name = "PlusGiro",
                        Default = (bankAccounts.Count == 0) ? "True" : "False"
                    });
            }

            var serviceSupplier = new SupplierItem()
            {
                Company = company,
                Supplier = supplier,
                Name = name,
                Type = type.ToString(CultureInfo.InvariantCulture),
                VatNo = orgNr,
                CorporateIdentityNo = orgNr,
                GraceDays = graceDays,
                Currency = currency,
                DebtAccount = debtAccount,
                CostAccount = costAccount,
                SupplierBankAccount = bankAccounts.ToArray(),
                VatCode = vatCode,
                KeyType = "1"
            };

            // When blocked is null, the Blocked field is left unset.
            if (blocked != null)
            {
                if (!(bool)blocked)
                {
                    serviceSupplier.Blocked = "0";
                }
                else
                {
                    serviceSupplier.Blocked = "2";//Indicates "Temporary Payment Ban"
                }
            }

            _paletteClient.InsertSupplier(serviceSupplier);
        }

        /// <summary>
        /// This sends a fixed invoice for company "BG2test" with today's dates. It is not guarded
        /// by the update flag.
        /// </summary>
        public void InsertInvoice()
        {
            // Every field is assigned explicitly, nulls included, so the sent item does not depend
            // on defaults from the generated class.
            var invoice = new InvoiceItem();

            invoice.Account = null;
            invoice.AccountCoding = null;
            invoice.AccountCodingDate = DateTime.Today;
            invoice.AlternativeID = null;
            invoice.Amount = 200;
            invoice.ArrivalAccountCoded = "FALSE";
            invoice.ArrivalAccountCodingDate = DateTime.MinValue;
            invoice.Asset = "FALSE";
            invoice.AuthorizationRole = "Administrator";
            invoice.AuthorizationUser = "edisonintegration";
            invoice.BaseAmount = 200;
            invoice.BaseVatAmount = 40;
            invoice.Blocked = "FALSE";
            invoice.Classified = "FALSE";
            invoice.Company = "BG2test";
            invoice.ContractNo = null;
            invoice.Credit = "FALSE";
            invoice.Currency = "SEK";
            invoice.DebtAccount = "2441";
            invoice.DeliveryNote = null;
            invoice.DueDate = DateTime.Today.AddDays(30);
            invoice.ExtraAmount = 0;
            invoice.ExtraAmountSpecified = true;
            invoice.ExtraID = null;
            invoice.FeeAmount1 = 0;
            invoice.FeeAmount2 = 0;
            invoice.FeeAmount3 = 0;
            invoice.Group1 = null;
            invoice.Group2 = null;
            invoice.Group3 = null;
            invoice.Group4 = null;
            invoice.Group5 = null;
            invoice.Group6 = null;
            invoice.InvoiceDate = DateTime.Today;
            invoice.InvoiceNo = "120";
            invoice.InvoiceSeries = "1";
            invoice.LinkedInvoiceNo = null;
            invoice.LinkedInvoiceSeries = null;
            invoice.Note = null;
            invoice.Object1 = null;
            invoice.Object2 = null;
            invoice.Object3 = null;
            invoice.Object4 = null;
            invoice.Object5 = null;
            invoice.Object6 = null;
            invoice.Object7 = null;
            invoice.Object8 = null;
            invoice.PaymentAmount = 200;
            // PaymentDateSpecified is set to false next, so this placeholder date is flagged as
            // absent.
            invoice.PaymentDate = DateTime.MinValue;
            invoice.PaymentDateSpecified = false;
            invoice.PayReference = null;
            invoice.PurchaseOrderMatch = "0";
            invoice.PurchaseOrderNo = null;
            invoice.Reference1 = null;
            invoice.Reference2 = null;
            invoice.Status = "0";
            invoice.Supplier = "1A";
            invoice.SupplierInvoiceNo = "75000";
            invoice.Type = "0";
            invoice.VatAmount = 40;
            invoice.VoucherNo = null;
            invoice.VoucherSeries = null;

            _paletteClient.InsertInvoice(invoice);
        }

        /// <summary>
        /// Builds all rows eagerly into a list. Every check, log entry and Fail receipt therefore
        /// happens during GetInvoicesFromQueue, not when the result is enumerated. The keys and
        /// value types stored here (string InvoiceSeries, int InvoiceNo, bool Blocked, DateTime?
        /// PaymentDate) must match the casts in PaletteRepository._createInvoiceWithAccountCodings,
        /// or each invoice fails there instead.
        /// </summary>
        private IEnumerable<EdisonRow> _convertInvoiceItemsIntoRows(List<InvoiceItem> invoices, IJobResult jobResult)
        {
            var rows = new List<EdisonRow>(invoices.Count);
            foreach (var invoice in invoices)
            {
                // This stays -1 until the number parses, so a failure before that point sends no
                // receipt, since there is no number to address it to.
                int invoiceNoInt = -1;
                try
                {
                    #region Lös fakturan från PalettePO... se koden:
                    var row = new EdisonRow();
                    row["InvoiceSeries"] = invoice.InvoiceSeries;
                    // int.TryParse with default styles accepts "120" or " 120 ", but "12a" or an
                    // empty string fails.
                    if (!int.TryParse(invoice.InvoiceNo, out invoiceNoInt))
                    {
                        // A failed TryParse leaves its out value at 0, so this resets it to -1.
                        // That keeps the catch block from sending a receipt addressed to invoice
                        // number 0.
                        invoiceNoInt = -1;
                        throw new Exception("Fakturan saknar giltigt fakturanummer.");
                    }
                    row["InvoiceNo"] = invoiceNoInt;
                    bool blockedBool;
                    // bool.TryParse ignores case and surrounding whitespace, so "FALSE" or "true"
                    // parse but "0" or "1" fail and reject the invoice.
                    if (!bool.TryParse(invoice.Blocked, out blockedBool))
                    {
                        throw new Exception("Kan ej avgöra om fakturan är blockerad eller ej.");
                    }
                    row["Blocked"] = blockedBool;
                    // A supplier invoice number over 15 characters is accepted only when it equals
                    // the payment reference. It is then cut to the reference's first 15
                    // characters; otherwise the invoice is rejected.
                    if (invoice.SupplierInvoiceNo != null && invoice.SupplierInvoiceNo.Length > 15)
                    {
                        if (invoice.PayReference != null && string.CompareOrdinal(invoice.SupplierInvoiceNo, invoice.PayReference) == 0)
                        {
                            invoice.SupplierInvoiceNo = invoice.PayReference.Left(15);
                        }
                        else
                        {
                            throw new Exception("Fakturan har ett leverantörsfakturanummer som är längre än 15 tecken.");
                        }
                    }
                    // Holds either the original value of at most 15 characters, the cut payment
                    // reference, or null when the service gave none.
                    row["SupplierInvoiceNo"] = invoice.SupplierInvoiceNo;
                    row["DueDate"] = invoice.DueDate;
                    // InvoiceDate is stored under AccountCodingDate, so the repository books the
                    // invoice and picks its fiscal year by the invoice date.
                    row["AccountCodingDate"] = invoice.InvoiceDate;
                    row["Currency"] = invoice.Currency;
                    row["Amount"] = invoice.Amount;
                    row["BaseAmount"] = invoice.BaseAmount;
                    row["AuthorizationUser"] = invoice.AuthorizationUser;
                    row["VoucherSeries"] = invoice.VoucherSeries;
                    row["VoucherNo"] = invoice.VoucherNo;

                    // The repository casts this key to DateTime? and uses HasValue as the paid
                    // flag, so an unspecified date must be stored as null rather than left out.
                    if (invoice.PaymentDateSpecified)
                        row["PaymentDate"] = invoice.PaymentDate;
                    else
                        row["PaymentDate"] = null;

                    string message;
                    // The reference is checked before it is stored, so an invalid reference
                    // rejects the whole invoice and the validator's message is appended to the
                    // error.
                    if (!OcrValidator.Validate(invoice.PayReference, out message))
                        throw new Exception("Fakturan har ett ogiltigt ocr-nummer. Felbeskrivning: " + message);

                    row["PayReference"] = invoice.PayReference;
                    if (string.IsNullOrWhiteSpace(invoice.Supplier))
                    {
                        throw new Exception("Det går inte att härleda en leverantör för fakturan.");
                    }
                    row["Supplier"] = invoice.Supplier;

                    // This throws NullReferenceException when AccountCoding is null, and that is
                    // reported like any other row failure.
                    foreach (var coding in invoice.AccountCoding)
                    {
                        if (string.IsNullOrWhiteSpace(coding.Account))
                        {
                            throw new Exception("Fakturan saknar kontonr på en eller flera konteringar.");
                        }
                    }

                    // Stored as a List because the repository reads this key with an "as" cast to
                    // a List of AccountCoding. An array here would make that cast yield null and
                    // every invoice would fail there.
                    row["AccountCodings"] = invoice.AccountCoding.ToList();
                    rows.Add(row);
                    #endregion
                }
                catch (Exception exc)
                {
                    // Uses the raw InvoiceNo text, so the message still names invoices whose
                    // number did not parse.
                    var message = "Mottagning av faktura med id " + "\"" + "Serie:" + invoice.InvoiceSeries + " Nr:" +
                                  invoice.InvoiceNo + "\"" +
                                  " misslyckades." +
                                  "\nFakturan kommer inte synkas igen förrän fakturans status uppdaterats i PaletteOnline." +
                                  "\nFöljande fel inträffade:\n" + exc.Message;
                    // Every failing invoice is reported to jobResult and logged; only the receipt
                    // below depends on a parsed number.
                    jobResult.Damaged(message);
                    _log.Error(message);
                    // A row that fails after its number is parsed gets a Fail receipt, so it is
                    // not fetched again until its status changes in the service. Rows that fail
                    // are left out of the result.
                    if (invoiceNoInt != -1)
                    {
                        InvoiceQueue_Reciept(invoice.InvoiceSeries, invoiceNoInt, 0, Status.Fail, exc.Message);
                    }
                }
            }
            // Rows keep the order the service returned, with failed invoices removed.
            return rows.AsEnumerable();
        }
    }
}
