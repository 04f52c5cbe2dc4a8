/*
 * Turns each kind of Edison record into a single Palette adapter call for the writer's Palette
 * company, returning true when a call was made. The base class sends updates through the add path
 * and sends nothing on removal. Accounts, cost pools and projects instead handle removal by
 * sending the record again with today's date as its valid-to date. On add they send today's date
 * only for a blocked record. The invoice writer only updates a payment date, and only for an
 * external id it can split into series and number.
 */
using System;
using Edison.Model;
using log4net;

namespace OBVATOR.DraraRex.Palette
{
    /// <summary>
    /// Sends one Edison register to Palette. Palette's insert calls add or replace by key, so an
    /// updated record is sent the same way as a new one.
    /// </summary>
    public abstract class PaletteDifferenceWriter<T> : DifferenceWriterBase<T>
    {
        /// <summary>
        /// Set once per writer; every call a subclass makes goes to this adapter with this Palette
        /// company id.
        /// </summary>
        protected readonly IPaletteAdapter _adapter;
        protected readonly string _companyId;

        protected PaletteDifferenceWriter(IPaletteAdapter adapter, string companyId, ILog log)
            : base(log)
        {
            _adapter = adapter;
            _companyId = companyId;
        }

        protected override bool UpdateObjectInRALTAVEX(T newValue)
        {
            return AddObjectToRALTAVEX(newValue);
        }

        /// <summary>
        /// Registers whose Palette call has no valid-to date can't be removed, so nothing is sent.
        /// </summary>
        protected override bool RemoveObjectFromRALTAVEX(T oldValue)
        {
            return false;
        }
    }

    public class PaletteAccountDifferenceWriter : PaletteDifferenceWriter<IAccount>
    {
        public PaletteAccountDifferenceWriter(IPaletteAdapter adapter, string companyId, ILog log) : base(adapter, companyId, log) { }

        protected override bool AddObjectToRALTAVEX(IAccount account)
        {
            // Blocked maps to a valid-to date of today and open to null, so blocking an account
            // closes it from today on the next add or update.
            return Write(account, account.Blocked ? DateTime.Today : (DateTime?)null);
        }

        protected override bool RemoveObjectFromRALTAVEX(IAccount account)
        {
            // Removal sends the account once more, closed from today, so it is closed rather than
            // deleted.
            return Write(account, DateTime.Today);
        }

        private bool Write(IAccount account, DateTime? validTo)
        {
            // RequiresProject and RequiresCostPool become 1 or 0 for useObject1 and useObject2,
            // matching projects as object type 1 and cost pools as type 2 in the writers below.
            _adapter.AccountQueue_Write(_companyId, account.Number, account.Name,
                account.RequiresProject ? 1 : 0, account.RequiresCostPool ? 1 : 0, validTo);
            return true;
        }
    }

    /// <summary>
    /// Cost pools are Palette's object type 2 (Object2 on a coding).
    /// </summary>
    public class PaletteCostPoolDifferenceWriter : PaletteDifferenceWriter<ICostPool>
    {
        public PaletteCostPoolDifferenceWriter(IPaletteAdapter adapter, string companyId, ILog log) : base(adapter, companyId, log) { }

        protected override bool AddObjectToRALTAVEX(ICostPool costPool)
        {
            // Same blocked-to-today rule as accounts, under object type 2.
            _adapter.ObjectQueue_Write(_companyId, 2, costPool.Id, costPool.Name, costPool.Blocked ? DateTime.Today : (DateTime?)null);
            return true;
        }

        protected override bool RemoveObjectFromRALTAVEX(ICostPool costPool)
        {
            // Removing a cost pool closes it from today instead of deleting it.
            _adapter.ObjectQueue_Write(_companyId, 2, costPool.Id, costPool.Name, DateTime.Today);
            return true;
        }
    }

    /// <summary>
    /// Projects are Palette's object type 1 (Object1 on a coding).
    /// </summary>
    public class PaletteProjectDifferenceWriter : PaletteDifferenceWriter<Project>
    {
        public PaletteProjectDifferenceWriter(IPaletteAdapter adapter, string companyId, ILog log) : base(adapter, companyId, log) { }

        protected override bool AddObjectToRALTAVEX(Project project)
        {
            _adapter.ObjectQueue_Write(_companyId, 1, project.Id, project.Name, project.Blocked ? DateTime.Today : (DateTime?)null);
            return true;
        }

        protected override bool RemoveObjectFromRALTAVEX(Project project)
        {
            // Removing a project closes it from today instead of deleting it.
            _adapter.ObjectQueue_Write(_companyId, 1, project.Id, project.Name, DateTime.Today);
            return true;
        }
    }

    public class PaletteCurrencyDifferenceWriter : PaletteDifferenceWriter<Currency>
    {
        public PaletteCurrencyDifferenceWriter(IPaletteAdapter adapter, string companyId, ILog log) : base(adapter, companyId, log) { }

        protected override bool AddObjectToRALTAVEX(Currency currency)
        {
            // The base currency is fixed as SEK and the queue status as 0; the currency's Rate is
            // the buying rate and its Date the fromAccountCodingDate.
            _adapter.CurrencyQueue_Write(_companyId, "SEK", currency.Code, currency.Rate, (int)Status.NotTransfered, currency.Date);
            return true;
        }
    }

    public class PalettePeriodDifferenceWriter : PaletteDifferenceWriter<Period>
    {
        public PalettePeriodDifferenceWriter(IPaletteAdapter adapter, string companyId, ILog log) : base(adapter, companyId, log) { }

        protected override bool AddObjectToRALTAVEX(Period period)
        {
            // Locked is sent as the closed flag; Year and Number identify the period.
            _adapter.PeriodQueue_Write(_companyId, period.Year, period.Number, period.Name, period.StartDate, period.EndDate, period.Locked);
            return true;
        }
    }

    public class PaletteVatDifferenceWriter : PaletteDifferenceWriter<VatInformation>
    {
        public PaletteVatDifferenceWriter(IPaletteAdapter adapter, string companyId, ILog log) : base(adapter, companyId, log) { }

        protected override bool AddObjectToRALTAVEX(VatInformation vat)
        {
            _adapter.VatCodeQueue_Write(_companyId, vat.Code, vat.Name, vat.Account, vat.Percentage);
            return true;
        }
    }

    public class PaletteSupplierDifferenceWriter : PaletteDifferenceWriter<ISupplier>
    {
        public PaletteSupplierDifferenceWriter(IPaletteAdapter adapter, string companyId, ILog log) : base(adapter, companyId, log) { }

        protected override bool AddObjectToRALTAVEX(ISupplier supplier)
        {
            _adapter.SupplierQueue_Write(_companyId, supplier.Id, supplier.Name, supplier.Type, supplier.OrgNr,
                supplier.BankGiro, supplier.PlusGiro, supplier.GraceDays, supplier.Currency, supplier.DebtAccount,
                supplier.CostAccount, supplier.VatCode, supplier.Blocked);
            return true;
        }
    }

    /// <summary>
    /// Sends the payment date of an invoice that came from Palette (external id "Series-Number");
    /// an invoice without a payment date, or from elsewhere, sends nothing.
    /// </summary>
    public class PaletteInvoiceDifferenceWriter : PaletteDifferenceWriter<IInvoice>
    {
        public PaletteInvoiceDifferenceWriter(IPaletteAdapter adapter, string companyId, ILog log) : base(adapter, companyId, log) { }

        protected override bool AddObjectToRALTAVEX(IInvoice invoice)
        {
            // A null external id is treated as empty, which has no dash and so sends nothing.
            var externalId = invoice.ExternalId ?? "";
            // LastIndexOf lets the series itself contain dashes: for "LF-2-1043" the series is
            // "LF-2" and the number 1043.
            var dash = externalId.LastIndexOf('-');
            int invoiceNo;
            // dash <= 0 rejects an id with no dash or one that starts with a dash (empty series),
            // and TryParse rejects a non-numeric or overflowing number such as "LF-abc"; either
            // way false is returned and nothing is sent.
            if (dash <= 0 || !int.TryParse(externalId.Substring(dash + 1), out invoiceNo))
                return false;
            // A null PaymentDate is passed on as DBNull.Value rather than a null reference, so the
            // call is still made.
            object paymentDate = invoice.PaymentDate.HasValue ? (object)invoice.PaymentDate.Value : DBNull.Value;
            // The adapter's bool answer becomes this writer's sent result.
            return _adapter.Invoice_UpdatePaymentDate(externalId.Substring(0, dash), invoiceNo, paymentDate);
        }
    }
}
