/*
 * Describes one company's Palette connection and builds the Palette-side objects a job needs from
 * it. It holds the service URL, Palette's company id, the database and the login, and reads and
 * writes them as attributes of one XML element. Each repository or writer getter creates a fresh
 * PaletteWebServiceAdapter over those settings, using a client factory taken from the StructureMap
 * container. The update flag each getter receives reaches that adapter unchanged.
 */
using System;
using System.Xml;
using Edison.Model;
using Edison.Repositories.Potens;
using log4net;
using OBVATOR.DraraRex.Palette.WebService.ServiceClients;
using StructureMap;

namespace OBVATOR.DraraRex.Palette
{
    /// <summary>
    /// A Palette connection: the web service URL, Palette's company id, the database (Palette's
    /// environment) and the login, saved as the baltzar element of obvator.conf.
    /// </summary>
    public class PaletteFactory : BaseRALTAVEXFactory
    {
        /// <summary>
        /// Only SaveTo uses this name; the element constructor reads whatever element it is handed,
        /// so the caller must pick out the right one.
        /// </summary>
        private const string ElementName = "baltzar";
        private readonly string _url;
        private readonly string _paletteCompanyId;
        private readonly string _database;
        private readonly string _username;
        private readonly string _password;

        /// <summary>
        /// Private, so outside code builds a factory either from a saved element or through
        /// CreateSoapFactory; the Edison company id goes to the base class.
        /// </summary>
        private PaletteFactory(string url, string paletteCompanyId, string edisonCompanyId, string database, string username, string password)
            : base(edisonCompanyId)
        {
            _url = url;
            _paletteCompanyId = paletteCompanyId;
            _database = database;
            _username = username;
            _password = password;
        }

        /// <summary>
        /// GetAttribute returns an empty string for a missing attribute, so an incomplete element
        /// yields empty settings rather than an error.
        /// </summary>
        public PaletteFactory(XmlElement element, string edisonCompanyId)
            : this(element.GetAttribute("url"), element.GetAttribute("company"), edisonCompanyId,
                element.GetAttribute("database"), element.GetAttribute("username"), element.GetAttribute("password"))
        {
        }

        public static PaletteFactory CreateSoapFactory(string url, string paletteCompanyId, string edisonCompanyId, string database, string username, string password)
        {
            return new PaletteFactory(url, paletteCompanyId, edisonCompanyId, database, username, password);
        }

        public override string RALTAVEXName { get { return "Palette"; } }

        /// <summary>
        /// Writes the same five attributes the element constructor reads, so a saved factory
        /// reloads with the same settings; the Edison company id is not part of the element.
        /// </summary>
        public override void SaveTo(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(ElementName);
            xmlWriter.WriteAttributeString("url", _url);
            xmlWriter.WriteAttributeString("company", _paletteCompanyId);
            xmlWriter.WriteAttributeString("database", _database);
            xmlWriter.WriteAttributeString("username", _username);
            xmlWriter.WriteAttributeString("password", _password);
            xmlWriter.WriteEndElement();
        }

        public override string GetUrl() { return _url; }

        public override string GetRALTAVEXCompanyId() { return _paletteCompanyId; }

        public override RALTAVEXType GetRALTAVEXType() { return RALTAVEXType.Palette; }

        public override string GetDatabase() { return _database; }

        public override string GetUsername() { return _username; }

        public override string GetPassword() { return _password; }

        /// <summary>
        /// The repository also reports each invoice's outcome back to Palette.
        /// </summary>
        public override IFHSStatusReporter GetRALTAVEXStatusReporter(bool update)
        {
            // The cast throws InvalidCastException if the repository returned does not also
            // implement IFHSStatusReporter.
            return (IFHSStatusReporter)GetRALTAVEXRepository(update);
        }

        protected override IFHSRepository CreateRALTAVEXRepository(ILog log, Company company, IRepository<IAccount> accountRepository,
            IFiscalYearRepository fiscalYearRepository, IRepository<ISupplier> supplierRepository,
            IRepository<ICostPool> costPoolRepository, IRepository<Project> projectRepository, bool update)
        {
            // The repository gets Palette's company id for its Palette calls, alongside the Edison
            // company and its registers.
            return new PaletteRepository(CreateAdapter(log, update), company, accountRepository, fiscalYearRepository,
                supplierRepository, costPoolRepository, projectRepository, log, _paletteCompanyId);
        }

        private IPaletteAdapter CreateAdapter(ILog log, bool update)
        {
            // IPaletteClientFactory must be registered in the container before any adapter is
            // built; each call makes a new adapter.
            return new PaletteWebServiceAdapter(ObjectFactory.GetInstance<IPaletteClientFactory>(), _url, _database, _username, _password, log, update);
        }

        protected override IDifferenceWriter<IAccount> GetAccountDifferenceWriter(ILog log, bool update)
        {
            // Every writer is given Palette's company id, not Edison's, as the company of each
            // queue write.
            return new PaletteAccountDifferenceWriter(CreateAdapter(log, update), _paletteCompanyId, log);
        }

        protected override IDifferenceWriter<ICostPool> GetCostPoolDifferenceWriter(ILog log, bool update)
        {
            return new PaletteCostPoolDifferenceWriter(CreateAdapter(log, update), _paletteCompanyId, log);
        }

        protected override IDifferenceWriter<Project> GetProjectDifferenceWriter(ILog log, bool update)
        {
            return new PaletteProjectDifferenceWriter(CreateAdapter(log, update), _paletteCompanyId, log);
        }

        protected override IDifferenceWriter<Currency> GetCurrencyDifferenceWriter(ILog log, bool update)
        {
            return new PaletteCurrencyDifferenceWriter(CreateAdapter(log, update), _paletteCompanyId, log);
        }

        protected override IDifferenceWriter<Period> GetPeriodDifferenceWriter(ILog log, bool update)
        {
            return new PalettePeriodDifferenceWriter(CreateAdapter(log, update), _paletteCompanyId, log);
        }

        protected override IDifferenceWriter<VatInformation> GetVatDifferenceWriter(ILog log, bool update)
        {
            return new PaletteVatDifferenceWriter(CreateAdapter(log, update), _paletteCompanyId, log);
        }

        protected override IDifferenceWriter<ISupplier> GetSupplierDifferenceWriter(ILog log, bool update)
        {
            return new PaletteSupplierDifferenceWriter(CreateAdapter(log, update), _paletteCompanyId, log);
        }

        protected override IDifferenceWriter<IInvoice> GetInvoiceDifferenceWriter(ILog log, bool update)
        {
            return new PaletteInvoiceDifferenceWriter(CreateAdapter(log, update), _paletteCompanyId, log);
        }
    }
}
