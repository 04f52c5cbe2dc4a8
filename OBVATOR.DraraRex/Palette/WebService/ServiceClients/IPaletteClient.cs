using OBVATOR.DraraRex.PaletteWebService;

namespace OBVATOR.DraraRex.Palette.WebService.ServiceClients
{
    /// <summary>
    /// The Palette web service calls the adapter makes, with the environment and login already bound.
    /// </summary>
    public interface IPaletteClient
    {
        string GetPaletteVersion();
        string[] ListCompanies();
        InvoiceItem[] ListInvoicesReadyForFinalRecordingERP(string companyId);
        void InvoiceReply(InvoiceReceiptItem receipt);
        void InvoicePaymentDate(InvoicePaymentDateItem paymentDate);
        void InsertAccount(AccountItem account);
        void InsertObject(ObjectItem @object);
        void InsertCurrency(CurrencyItem currency);
        void InsertPeriod(PeriodItem period);
        void InsertVatCode(VatCodeItem vatCode);
        void InsertSupplier(SupplierItem supplier);
        void InsertInvoice(InvoiceItem invoice);
    }
}
