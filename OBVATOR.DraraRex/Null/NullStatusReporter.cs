/*
 * Status reporter whose four invoice callbacks, for success, failure, dates outside the fiscal
 * year and lock failures, ignore their arguments and do nothing.
 */
using Edison.Model;

namespace OBVATOR.DraraRex.Null
{
    public class NullStatusReporter : IFHSStatusReporter
    {
        public void InvoiceFailed(IInvoice invoice, string message)
        {
        }

        public void InvoiceSuccess(IInvoice invoice)
        {
        }

        public void InvoiceDateOutsideFiscalYear(IInvoice invoice, string message)
        {
        }

        public void LockFailed(IInvoice invoice, string message)
        {
        }
    }
}
