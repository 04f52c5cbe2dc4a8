/*
 * Extends the model Invoice with the queue series and invoice number that identify its source row.
 * Every other value goes to the base constructor. The repository reads these two properties back
 * whenever it reports a receipt for the invoice.
 */
using System;
using Edison.Model;

namespace OBVATOR.DraraRex.Palette
{
    public class PaletteInvoice : Invoice
    {
        public string Series { get; private set; }
        public int InvoiceNumber { get; private set; }
        public int? VoucherNo { get; private set; }
        public string VoucherSeries { get; private set; }

        public PaletteInvoice(IFiscalYear fiscalYear, LedgerSeries ledgerSeries, DateTime date,
            decimal sekAmount, decimal currencyAmount, string currency, ISupplier supplier, string externalId,
            DateTime? dueDate, string supplierInvoiceId, string ocrNumber, bool signed, string signedBy, string series, int invoiceNumber,
            bool payedInFull, DateTime? lastPaymentDate)
            : base(fiscalYear, ledgerSeries, date, sekAmount, currencyAmount, currency, supplier, externalId, dueDate,
                supplierInvoiceId, ocrNumber, signed, signedBy, payedInFull, lastPaymentDate)
        {
            // Only Series and InvoiceNumber are kept here; the payment state is held by the base
            // class.
            Series = series;
            InvoiceNumber = invoiceNumber;
        }
    }
}
