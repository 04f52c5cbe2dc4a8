/*
 * Defines the statuses an invoice has in Palette's queue and the adapter through which Edison-side
 * code reaches Palette. The adapter covers reading the invoice queue and company list, answering
 * for each invoice, updating payment dates and writing accounts, objects, currencies, periods, VAT
 * codes and suppliers to Palette's queues.
 */
using System;
using System.Collections.Generic;
using Edison.Model;

namespace OBVATOR.DraraRex.Palette
{
    /// <summary>
    /// Queue status of an invoice in Palette; the number is what a receipt sends.
    /// </summary>
    public enum Status
    {
        /// <summary>
        /// With no explicit values, NotTransfered is 0, Transfered 1 and Fail 2; the currency
        /// writer sends (int)Status.NotTransfered, which is 0.
        /// </summary>
        NotTransfered,
        Transfered,
        Fail
    }

    /// <summary>
    /// The Palette calls that the repository and the difference writers make.
    /// </summary>
    public interface IPaletteAdapter
    {
        string GetPaletteVersion();
        IEnumerable<EdisonRow> GetInvoicesFromQueue(string companyId, Status withStatus, IJobResult jobResult);
        IEnumerable<EdisonRow> GetCompanyList(string companyId);
        /// <summary>
        /// An invoice is identified by its series and number; the booking number and error text
        /// travel with the status.
        /// </summary>
        void InvoiceQueue_Reciept(string invoiceSeries, int invoiceNo, int bookingNumber, Status status, string errorText);
        int NumberOfInvoicesInQueue(string baltzarCompanyId);
        /// <summary>
        /// A null validTo leaves the account open; the account writer passes today's date to close
        /// a blocked or removed account.
        /// </summary>
        void AccountQueue_Write(string company, string account, string name, int useObject1, int useObject2, DateTime? validTo);
        void ObjectQueue_Write(string companyId, int objectTypeNo, string @object, string name, DateTime? validTo);
        void CurrencyQueue_Write(string companyId, string baseCurrency, string currency, double? buyingRate, int queueStatus, DateTime fromAccountCodingDate);
        /// <summary>
        /// dateOrNull is typed object so a caller can pass either a DateTime or DBNull.Value; the
        /// invoice writer returns this bool as its own answer to whether something was sent.
        /// </summary>
        bool Invoice_UpdatePaymentDate(string serie, int invoiceNo, object dateOrNull);
        void PeriodQueue_Write(string company, int year, int period, string name, DateTime startDate, DateTime endDate, bool closed);
        void VatCodeQueue_Write(string companyId, string vatCode, string name, string account, double percentage);
        void SupplierQueue_Write(string company, string supplier, string name, int type, string orgNr, string bgNr, string pgNr,
            string graceDays, string currency, string debtAccount, string costAccount, string vatCode, bool? blocked);
        void InsertInvoice();
    }
}
