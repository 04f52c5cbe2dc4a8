using System;
using System.ServiceModel;
using OBVATOR.DraraRex.PaletteWebService;

namespace OBVATOR.DraraRex.Palette.WebService.ServiceClients
{
    /// <summary>
    /// Calls the Palette web service through PaletteWebServiceSoap over BasicHttpBinding, passing the
    /// database as Environment with the user name and password. A Result that reports an error, or
    /// no Result at all, is thrown as RALTAVEXConnectionException.
    /// </summary>
    public class PaletteSoapClient : IPaletteClient
    {
        private readonly string _uri;
        private readonly string _environment;
        private readonly string _username;
        private readonly string _password;
        /// <summary>
        /// Sent as TransferFromQueue: an updating run asks Palette to move the data from its import
        /// queue into the registers.
        /// </summary>
        private readonly bool _update;

        public PaletteSoapClient(string uri, string environment, string username, string password, bool update)
        {
            _uri = uri;
            _environment = environment;
            _username = username;
            _password = password;
            _update = update;
        }

        public string GetPaletteVersion()
        {
            return _call(s => s.GetVersion());
        }

        public string[] ListCompanies()
        {
            return _call(s => s.ListCompanies(_environment, _username, _password));
        }

        /// <summary>
        /// The Palette company id goes as Erp; the queue status is left for the receipts to change.
        /// </summary>
        public InvoiceItem[] ListInvoicesReadyForFinalRecordingERP(string companyId)
        {
            return _call(s => s.ListInvoicesReadyForFinalRecordingERP(_environment, _username, _password, companyId, false));
        }

        public void InvoiceReply(InvoiceReceiptItem receipt)
        {
            _check(_call(s => s.InvoiceReply(_environment, _username, _password, receipt, _update)));
        }

        public void InvoicePaymentDate(InvoicePaymentDateItem paymentDate)
        {
            _check(_call(s => s.InvoicePaymentDate(_environment, _username, _password, paymentDate)));
        }

        public void InsertAccount(AccountItem account)
        {
            _check(_call(s => s.InsertAccount(_environment, _username, _password, account, _update)));
        }

        public void InsertObject(ObjectItem @object)
        {
            _check(_call(s => s.InsertObject(_environment, _username, _password, @object, _update)));
        }

        public void InsertCurrency(CurrencyItem currency)
        {
            _check(_call(s => s.InsertCurrency(_environment, _username, _password, currency, _update)));
        }

        public void InsertPeriod(PeriodItem period)
        {
            _check(_call(s => s.InsertPeriod(_environment, _username, _password, period, _update)));
        }

        public void InsertVatCode(VatCodeItem vatCode)
        {
            _check(_call(s => s.InsertVatCode(_environment, _username, _password, vatCode, _update)));
        }

        public void InsertSupplier(SupplierItem supplier)
        {
            _check(_call(s => s.InsertSupplier(_environment, _username, _password, supplier, _update)));
        }

        public void InsertInvoice(InvoiceItem invoice)
        {
            _check(_call(s => s.InsertInvoice(_environment, _username, _password, invoice, _update)));
        }

        private static void _check(Result result)
        {
            if (result == null || !result.Success)
                throw new RALTAVEXConnectionException("Palette svarade med fel: " + (result == null ? "inget svar" : result.Message));
        }

        /// <summary>
        /// Each call gets its own ChannelFactory, closed after the call and aborted on failure: under
        /// Mono aborting a channel disposes its whole factory, so a factory is never shared.
        /// </summary>
        private T _call<T>(Func<PaletteWebServiceSoap, T> call)
        {
            var binding = new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue };
            var factory = new ChannelFactory<PaletteWebServiceSoap>(binding, new EndpointAddress(_uri));
            try
            {
                var result = call(factory.CreateChannel());
                factory.Close();
                return result;
            }
            catch
            {
                factory.Abort();
                throw;
            }
        }
    }
}
