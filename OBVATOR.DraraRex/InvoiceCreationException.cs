/*
 * Exception for a failed invoice creation that keeps the invoice series and number alongside the
 * underlying cause, so a handler can tell which invoice failed.
 */
using System;

namespace OBVATOR.DraraRex
{
    public class InvoiceCreationException : ApplicationException
    {
        public string Series { get; private set; }
        public int InvoiceNumber { get; private set; }

        public InvoiceCreationException(string message, Exception innerException, string series, int invoiceNumber)
            : base(message, innerException)
        {
            Series = series;
            InvoiceNumber = invoiceNumber;
        }
    }
}
