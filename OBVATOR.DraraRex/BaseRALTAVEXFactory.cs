/*
 * Abstract factory that links one company's Edison data to a RALTAVEX system by handing out a
 * repository, a status reporter and typed difference writers. Subclasses supply the concrete
 * writers, the repository construction and the connection settings. This class resolves the shared
 * dependencies from the StructureMap container and routes a generic writer request to the matching
 * abstract method. Every writer and the repository get a log taken from the container, and the
 * update flag is passed through unchanged. The company id given to the constructor is the key used
 * to load the Company record when a repository is built.
 */
using System;
using System.Xml;
using Edison.Model;
using Edison.Repositories.Potens;
using log4net;
using StructureMap;

namespace OBVATOR.DraraRex
{
    public abstract class BaseRALTAVEXFactory : IFHSFactory
    {
        /// <summary>
        /// Edison company id that GetRALTAVEXRepository uses to look up the Company handed to the
        /// subclass.
        /// </summary>
        protected string _edisonCompanyId;

        public abstract IFHSStatusReporter GetRALTAVEXStatusReporter(bool update);

        public abstract string RALTAVEXName { get; }

        protected abstract IDifferenceWriter<Currency> GetCurrencyDifferenceWriter(ILog log, bool update);

        protected abstract IDifferenceWriter<IInvoice> GetInvoiceDifferenceWriter(ILog log, bool update);

        protected abstract IDifferenceWriter<Period> GetPeriodDifferenceWriter(ILog log, bool update);

        protected abstract IDifferenceWriter<VatInformation> GetVatDifferenceWriter(ILog log, bool update);

        protected abstract IDifferenceWriter<Project> GetProjectDifferenceWriter(ILog log, bool update);

        protected abstract IDifferenceWriter<ISupplier> GetSupplierDifferenceWriter(ILog log, bool update);

        protected abstract IDifferenceWriter<ICostPool> GetCostPoolDifferenceWriter(ILog log, bool update);

        protected abstract IDifferenceWriter<IAccount> GetAccountDifferenceWriter(ILog log, bool update);

        /// <summary>
        /// Subclass hook that builds the concrete repository from the company and the dependencies
        /// GetRALTAVEXRepository has already resolved.
        /// </summary>
        protected abstract IFHSRepository CreateRALTAVEXRepository(ILog log, Company company, IRepository<IAccount> accountRepository, IFiscalYearRepository fiscalYearRepository, IRepository<ISupplier> supplierRepository, IRepository<ICostPool> costPoolRepository, IRepository<Project> projectRepository, bool update);

        public BaseRALTAVEXFactory(string edisonCompanyId)
        {
            _edisonCompanyId = edisonCompanyId;
        }

        /// <summary>
        /// Resolves the log and each repository from the container on every call, loads the
        /// company, then leaves construction to CreateRALTAVEXRepository.
        /// </summary>
        public virtual IFHSRepository GetRALTAVEXRepository(bool update)
        {
            var companyRepository = ObjectFactory.GetInstance<ICompanyRepository>();
            var accountRepository = ObjectFactory.GetInstance<IRepository<IAccount>>();
            var fiscalYearRepository = ObjectFactory.GetInstance<IFiscalYearRepository>();
            IRepository<ICostPool> costPoolRepository = ObjectFactory.GetInstance<IRepository<ICostPool>>();
            IRepository<ISupplier> supplierRepository = ObjectFactory.GetInstance<IRepository<ISupplier>>();
            IRepository<Project> projectRepository = ObjectFactory.GetInstance<IRepository<Project>>();
            ILog log = ObjectFactory.GetInstance<ILog>();

            Company company = companyRepository.Get(_edisonCompanyId);

            return CreateRALTAVEXRepository(log, company, accountRepository, fiscalYearRepository, supplierRepository, costPoolRepository, projectRepository, update);
        }

        /// <summary>
        /// Maps T to one of eight abstract methods by exact type equality, not assignability. T
        /// must be the listed type itself, so asking for a class that implements IInvoice rather
        /// than IInvoice falls through to the ArgumentException. Each cast back to
        /// IDifferenceWriter&lt;T&gt; holds because its branch is reached only when T equals that
        /// writer's element type. For example, GetDifferenceWriter&lt;Period&gt;(true) reaches
        /// GetPeriodDifferenceWriter(log, true).
        /// </summary>
        public virtual IDifferenceWriter<T> GetDifferenceWriter<T>(bool update)
        {
            var type = typeof(T);
            var log = ObjectFactory.GetInstance<ILog>();

            if (type.Equals(typeof(Currency)))
            {
                return (IDifferenceWriter<T>)GetCurrencyDifferenceWriter(log, update);
            }

            if (type.Equals(typeof(IInvoice)))
            {
                return (IDifferenceWriter<T>)GetInvoiceDifferenceWriter(log, update);
            }
                
            if (type.Equals(typeof(IAccount)))
            {
                return (IDifferenceWriter<T>)GetAccountDifferenceWriter(log, update);
            }

            if (type.Equals(typeof(ICostPool)))
            {
                return (IDifferenceWriter<T>)GetCostPoolDifferenceWriter(log, update);
            }

            if (type.Equals(typeof(ISupplier)))
            {
                return (IDifferenceWriter<T>)GetSupplierDifferenceWriter(log, update);
            }

            if (type.Equals(typeof(Project)))
            {
                return (IDifferenceWriter<T>) GetProjectDifferenceWriter(log, update);
            }

            if (type.Equals(typeof(VatInformation)))
            {
                return (IDifferenceWriter<T>)GetVatDifferenceWriter(log, update);
            }

            if (type.Equals(typeof(Period)))
            {
                return (IDifferenceWriter<T>)GetPeriodDifferenceWriter(log, update);
            }

            // Any type outside the eight handled ones ends here, with its full name in the
            // message.
            throw new ArgumentException("Don't know how to create a difference writer of type: " + type.FullName);
        }

        /// <summary>
        /// Binds the configuration to this factory; the id passed here is used as given and is not
        /// compared with _edisonCompanyId.
        /// </summary>
        public CompanyConfiguration GetCompanyConfiguration(string edisonCompanyId, bool paused, bool muted, int successiveErrorCount)
        {
            return new CompanyConfiguration(edisonCompanyId, paused, muted, successiveErrorCount, this);
        }

        public abstract void SaveTo(XmlWriter xmlWriter);

        public abstract string GetUrl();

        public abstract string GetRALTAVEXCompanyId();

        public abstract RALTAVEXType GetRALTAVEXType();

        public abstract string GetDatabase();

        public abstract string GetUsername();

        public abstract string GetPassword();
    }
}
