using System.Collections.Generic;
using System.Xml;

namespace Edison.Model
{
    /// <summary>
    /// The connection to one company's invoice-handling system (RALTAVEX): builds its repository,
    /// status reporter and difference writers, and saves its settings to obvator.conf.
    /// </summary>
    public interface IFHSFactory
    {
        IDifferenceWriter<T> GetDifferenceWriter<T>(bool update);
        IFHSRepository GetRALTAVEXRepository(bool update);
        IFHSStatusReporter GetRALTAVEXStatusReporter(bool update);
        CompanyConfiguration GetCompanyConfiguration(string edisonCompanyId, bool paused, bool muted, int successiveErrorCount);
        void SaveTo(XmlWriter xmlWriter);
        string GetUrl();
        string GetRALTAVEXCompanyId();
        RALTAVEXType GetRALTAVEXType();
        string GetDatabase();
        string GetUsername();
        string GetPassword();
    }

    /// <summary>
    /// The invoice-handling system's side of a job: its invoice queue and connection checks.
    /// </summary>
    public interface IFHSRepository
    {
        IEnumerable<IInvoice> GetInvoicesInQueue(IJobResult jobResult);
        void InsertInvoice();
        string GetPaletteVersion();
        void CheckConnection();
    }

    /// <summary>
    /// Tells the invoice-handling system how each fetched invoice fared.
    /// </summary>
    public interface IFHSStatusReporter
    {
        void InvoiceSuccess(IInvoice invoice);
        void InvoiceFailed(IInvoice invoice, string message);
        void InvoiceDateOutsideFiscalYear(IInvoice invoice, string message);
        void LockFailed(IInvoice invoice, string message);
    }

    public enum RALTAVEXType
    {
        Palette,
        Winscribe
    }
}
