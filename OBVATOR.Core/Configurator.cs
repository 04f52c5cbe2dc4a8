/*
 * Builds the objects for a sync run by re-registering the whole static StructureMap container on
 * each request and then resolving the requested type from it. Each public Get method first calls
 * _setupObjectFactory with the company, configuration and flags it needs, which runs
 * _initializeStructureMap. That method always registers the company-independent services and the
 * repositories. Only when a company is given does it also register the job log, work packages,
 * checkers and the Job itself. Registration and resolution are two separate steps on global state,
 * so an object has to be resolved right after its own setup, before any other Initialize call
 * replaces the registrations.
 */
using System;
using Edison.Model;
using Edison.Repositories.Potens;
using Edison.Potens.Adapters;
using log4net;
using StructureMap;
using StructureMap.Attributes;
using StructureMap.Configuration.DSL;

namespace OBVATOR.Core
{
    /// <summary>
    /// Hands out objects from the global StructureMap container, which every Get call rebuilds for
    /// the given company and flags.
    /// </summary>
    public class Configurator : IConfigurator
    {
        /// <summary>
        /// Passed as the edisonDatabasePath constructor argument to the repositories, the job log
        /// and the company-bound registrations on every setup, and also exposed through
        /// DatabasePath.
        /// </summary>
        readonly string _edisonPath;

        public Configurator(string edisonPath)
        {
            _edisonPath = edisonPath;
        }

        /// <summary>
        /// Resolves from the static container, so results depend on the last Initialize done by any
        /// Configurator.
        /// </summary>
        static T GetInstance<T>()
        {
            // StructureMap throws if the requested interface has no default in the current setup.
            // For example, IJob is not registered after a setup with a null company.
            return ObjectFactory.GetInstance<T>();
        }

        /// <summary>
        /// fullSynchronize is fixed to true and no configuration is passed. Every
        /// WorkPackage&lt;T&gt; registered for this company therefore gets force true, and
        /// IFHSFactory stays unregistered. update reaches both invoice repositories, the invoice
        /// work packages and the Job.
        /// </summary>
        public IRepository<T> GetRepository<T>(Company company, bool update)
        {
            _setupObjectFactory(company, null, true, update);
            return GetInstance<IRepository<T>>();
        }

        /// <summary>
        /// A null company registers only the shared services and the repositories, which is all the
        /// fiscal year repository needs. update is passed as false to the invoice repositories.
        /// </summary>
        public IFiscalYearRepository GetFiscalYearRepository()
        {
            _setupObjectFactory(null, null, true, false);
            return GetInstance<IFiscalYearRepository>();
        }

        public string DatabasePath { get { return _edisonPath; } }
        /// <summary>
        /// Configuration loading calls this, which re-initialises the shared container like any
        /// other Get call and so discards singletons built by an earlier setup.
        /// </summary>
        public ICompanyRepository GetCompanyRepository()
        {
            _setupObjectFactory(null, null, true, false);
            return GetInstance<ICompanyRepository>();
        }

        /// <summary>
        /// Passing the company makes the setup create a job log for it through JobLog.CreateJobLog,
        /// even though only the picker is requested.
        /// </summary>
        public ActiveYearPicker GetActiveYearPicker(Company company)
        {
            _setupObjectFactory(company, null, true, false);
            return GetInstance<ActiveYearPicker>();
        }

        /// <summary>
        /// This is the only Get call that passes a configuration, so it is the only setup in which
        /// IFHSFactory is registered. fullSynchronize becomes both the force argument of every
        /// WorkPackage&lt;T&gt; and the Job's own fullSynchronize argument.
        /// </summary>
        public IJob GetJob(Company company, CompanyConfiguration companyConfiguration, bool fullSynchronize, bool update)
        {
            _setupObjectFactory(company, companyConfiguration, fullSynchronize, update);
            return GetInstance<IJob>();
        }

        /// <summary>
        /// Initialize replaces all earlier registrations, so each call drops singletons built for a
        /// previous company and the container is shared by all threads.
        /// </summary>
        void _setupObjectFactory(Company company, CompanyConfiguration configuration, bool fullSynchronize, bool update)
        {
            // The lambda captures this call's arguments, and Initialize runs it to build the new
            // registrations from those values.
            ObjectFactory.Initialize(
                x => _initializeStructureMap(x, _edisonPath, configuration, company, fullSynchronize, update));
        }

        /// <summary>
        /// A null company registers only company-independent services; a null configuration leaves
        /// IFHSFactory unregistered.
        /// </summary>
        static void _initializeStructureMap(
            IInitializationExpression x,
            string edisonDatabasePath,
            CompanyConfiguration configuration,
            Company company,
            bool fullSynchronize,
            bool update)
        {
            // Registered in every setup, with or without a company. Nothing is cached, so each
            // resolve builds a new adapter factory.
            x.ForRequestedType<IEdisonTransactionAdapterFactory>()
                .TheDefault.Is.OfConcreteType<EdisonTransactionAdapterFactory>();

            x.ForRequestedType<JitMaker>().CacheBy(InstanceScope.Singleton)
                .TheDefault.Is.OfConcreteType<JitMaker>();
            
            // The caching table factory gets the plain table factory injected as its inner
            // factory.
            x.ForRequestedType<IEdisonTableFactory>()
                .TheDefault.Is.OfConcreteType<CachingEdisonTableFactory>()
                .CtorDependency<IEdisonTableFactory>().Is(a => a.OfConcreteType<Edison.Potens.Adapters.EdisonTableFactory>());

            // The repositories are registered before the company branch, so the
            // company-independent Get calls can resolve them when the company is null.
            _setupRepositories(x, edisonDatabasePath, update);

            if (configuration != null)
            {
                // The configuration's factory is registered as an existing object, so every
                // resolve of IFHSFactory returns that same instance rather than building a new
                // one.
                x.ForRequestedType<IFHSFactory>().TheDefault.Is.Object(configuration.RALTAVEXFactory);
            }

            if (company != null)
            {
                // Each company gets its own job log, registered as the ILog handed to everything
                // resolved for it.
                var log = JobLog.CreateJobLog(company, edisonDatabasePath);
                x.ForRequestedType<ILog>().TheDefault.Is.Object(log);

                // One snapshot is shared by every work package set up in this initialisation.
                var snapshotCompany = new SnapshotCompany(company);
                _setupWorkpackages(x, company, snapshotCompany, fullSynchronize, update);

                _setupConcistencyCheckers(x, company, edisonDatabasePath);

                // Constructor arguments are matched by parameter name, so company and update must
                // keep those names in both invoice work package constructors.
                x.ForRequestedType<InvoiceWorkPackage>().TheDefault.Is.OfConcreteType<InvoiceWorkPackage>().WithCtorArg("company").EqualTo(company).WithCtorArg("update").EqualTo(update);
                
                // AddInvoiceWorkPackage also takes an IFHSFactory and an ILog, which come from the
                // registrations above. Its IFHSFactory parameter has a default only when a
                // configuration was passed, as GetJob does.
                x.ForRequestedType<AddInvoiceWorkPackage>().TheDefault.Is.OfConcreteType<AddInvoiceWorkPackage>().WithCtorArg("company").EqualTo(company).WithCtorArg("update").EqualTo(update);

                x.ForRequestedType<ActiveYearPicker>().TheDefault.Is.OfConcreteType<ActiveYearPicker>()
                    .WithCtorArg("company").EqualTo(company);

                x.ForRequestedType<IBeHiLogger>().TheDefault.Is.OfConcreteType<BeHiLogger>()
                    .WithCtorArg("edisonDatabasePath").EqualTo(edisonDatabasePath)
                    .WithCtorArg("company").EqualTo(company);

                // The Job gets the same fullSynchronize and update values as the work packages, so
                // within one setup the job and its packages agree on both flags.
                x.ForRequestedType<IJob>().TheDefault.Is.OfConcreteType<Job>()
                    .WithCtorArg("company").EqualTo(company)
                    .WithCtorArg("edisonDatabasePath").EqualTo(edisonDatabasePath)
                    .WithCtorArg("fullSynchronize").EqualTo(fullSynchronize)
                    .WithCtorArg("update").EqualTo(update);

                // Cached as a singleton, so the translation is built once per initialisation and
                // shared by all consumers.
                x.ForRequestedType<IAccountTranslation>().CacheBy(InstanceScope.Singleton)
                    .TheDefault.Is.OfConcreteType<AccountTranslation>()
                    .WithCtorArg("company").EqualTo(company)
                    .WithCtorArg("edisonDatabasePath").EqualTo(edisonDatabasePath);
            }

            // Registered outside the company branch, so the Palette client factory resolves in
            // every setup.
            x.ForRequestedType<OBVATOR.DraraRex.Palette.WebService.ServiceClients.IPaletteClientFactory>()
               .TheDefault.Is.OfConcreteType<OBVATOR.DraraRex.Palette.WebService.ServiceClients.PaletteClientFactory>();
        }

        static void _setupConcistencyCheckers(IInitializationExpression x, Company company,
            string edisonDatabasePath)
        {
            // Like the other company-bound types, the checker receives the company object given to
            // this setup, not one chosen at resolve time.
            x.ForRequestedType<UnbrokenSeriesChecker>().TheDefault.Is
                .OfConcreteType<UnbrokenSeriesChecker>()
                .WithCtorArg("edisonDatabasePath").EqualTo(edisonDatabasePath)
                .WithCtorArg("company").EqualTo(company);
        }

        /// <summary>
        /// Every synced register gets a work package built with the same snapshot, current company,
        /// force and update values; add new register types here in the same form.
        /// </summary>
        static void _setupWorkpackages(
            IInitializationExpression x, 
            Company company,
            SnapshotCompany snapshotCompany,
            bool forceFullSynchronize,
            bool update)
        {
            // The work packages are not cached, so each resolve builds a new package. Between
            // packages, only the snapshot and company objects passed in are shared.
            x.ForRequestedType<WorkPackage<VatInformation>>().TheDefault.Is
                    .OfConcreteType<WorkPackage<VatInformation>>()
                    .WithCtorArg("snapshotCompany").EqualTo(snapshotCompany)
                    .WithCtorArg("currentCompany").EqualTo(company)
                    .WithCtorArg("force").EqualTo(forceFullSynchronize)
                    .WithCtorArg("update").EqualTo(update);

            x.ForRequestedType<WorkPackage<Period>>().TheDefault.Is
                    .OfConcreteType<WorkPackage<Period>>()
                    .WithCtorArg("snapshotCompany").EqualTo(snapshotCompany)
                    .WithCtorArg("currentCompany").EqualTo(company)
                    .WithCtorArg("force").EqualTo(forceFullSynchronize)
                    .WithCtorArg("update").EqualTo(update);
            
            x.ForRequestedType<WorkPackage<IAccount>>().TheDefault.Is
                    .OfConcreteType<WorkPackage<IAccount>>()
                    .WithCtorArg("snapshotCompany").EqualTo(snapshotCompany)
                    .WithCtorArg("currentCompany").EqualTo(company)
                    .WithCtorArg("force").EqualTo(forceFullSynchronize)
                    .WithCtorArg("update").EqualTo(update);

            x.ForRequestedType<WorkPackage<ICostPool>>().TheDefault.Is
                    .OfConcreteType<WorkPackage<ICostPool>>()
                    .WithCtorArg("snapshotCompany").EqualTo(snapshotCompany)
                    .WithCtorArg("currentCompany").EqualTo(company)
                    .WithCtorArg("force").EqualTo(forceFullSynchronize)
                    .WithCtorArg("update").EqualTo(update);

            x.ForRequestedType<WorkPackage<Currency>>().TheDefault.Is
                    .OfConcreteType<WorkPackage<Currency>>()
                    .WithCtorArg("snapshotCompany").EqualTo(snapshotCompany)
                    .WithCtorArg("currentCompany").EqualTo(company)
                    .WithCtorArg("force").EqualTo(forceFullSynchronize)
                    .WithCtorArg("update").EqualTo(update);

            x.ForRequestedType<WorkPackage<ISupplier>>().TheDefault.Is
                    .OfConcreteType<WorkPackage<ISupplier>>()
                    .WithCtorArg("snapshotCompany").EqualTo(snapshotCompany)
                    .WithCtorArg("currentCompany").EqualTo(company)
                    .WithCtorArg("force").EqualTo(forceFullSynchronize)
                    .WithCtorArg("update").EqualTo(update);

            x.ForRequestedType<WorkPackage<Project>>().TheDefault.Is
                    .OfConcreteType<WorkPackage<Project>>()
                    .WithCtorArg("snapshotCompany").EqualTo(snapshotCompany)
                    .WithCtorArg("currentCompany").EqualTo(company)
                    .WithCtorArg("force").EqualTo(forceFullSynchronize)
                    .WithCtorArg("update").EqualTo(update);

            // The invoice package and the cached IRepository<IInvoice> registration get the same
            // update value from one setup, so the two agree.
            x.ForRequestedType<WorkPackage<IInvoice>>().TheDefault.Is
                .OfConcreteType<WorkPackage<IInvoice>>()
                .WithCtorArg("snapshotCompany").EqualTo(snapshotCompany)
                .WithCtorArg("currentCompany").EqualTo(company)
                .WithCtorArg("force").EqualTo(forceFullSynchronize)
                .WithCtorArg("update").EqualTo(update);
        }

        /// <summary>
        /// update reaches only the two InvoiceRepository registrations in this method. Every other
        /// repository here depends on the database path alone.
        /// </summary>
        static void _setupRepositories(IInitializationExpression x, string databasePath, bool update)
        {
            // Singleton repositories live only until the next Initialize call.
            x.ForRequestedType<IFiscalYearRepository>().CacheBy(InstanceScope.Singleton).TheDefault.Is
                .OfConcreteType<FiscalYearRepository>()
                .WithCtorArg("edisonDatabasePath").EqualTo(databasePath);

            // Registered without constructor arguments and not cached, so each resolve builds a
            // new IniFile.
            x.ForRequestedType<IIniFile>().TheDefault.Is.OfConcreteType<Edison.Repositories.Potens.IniFile>();

            x.ForRequestedType<IRepository<VatInformation>>().CacheBy(InstanceScope.Singleton).TheDefault.Is
                    .OfConcreteType<VatRepository>().WithCtorArg("edisonDatabasePath").EqualTo(databasePath);

            x.ForRequestedType<IRepository<IAccount>>().CacheBy(InstanceScope.Singleton).TheDefault.Is
                    .OfConcreteType<AccountRepository>().WithCtorArg("edisonDatabasePath").EqualTo(databasePath);

            x.ForRequestedType<IRepository<ICostPool>>().CacheBy(InstanceScope.Singleton).TheDefault.Is
                    .OfConcreteType<CostPoolRepository>().WithCtorArg("edisonDatabasePath").EqualTo(databasePath);

            x.ForRequestedType<IRepository<Currency>>().CacheBy(InstanceScope.Singleton).TheDefault.Is
                    .OfConcreteType<CurrencyRepository>().WithCtorArg("edisonDatabasePath").EqualTo(databasePath);
        
            x.ForRequestedType<IRepository<ISupplier>>().CacheBy(InstanceScope.Singleton).TheDefault.Is
                    .OfConcreteType<SupplierRepository>().WithCtorArg("edisonDatabasePath").EqualTo(databasePath);
        
            x.ForRequestedType<IRepository<Project>>().CacheBy(InstanceScope.Singleton).TheDefault.Is
                    .OfConcreteType<ProjectRepository>().WithCtorArg("edisonDatabasePath").EqualTo(databasePath);
            
            x.ForRequestedType<IRepository<IInvoice>>().CacheBy(InstanceScope.Singleton).TheDefault.Is
                    .OfConcreteType<InvoiceRepository>()
                    .WithCtorArg("edisonDatabasePath").EqualTo(databasePath)
                    .WithCtorArg("update").EqualTo(update);

            // The fangsref check is resolved as a separate InvoiceRepository, not the cached
            // IInvoice singleton.
            x.ForRequestedType<IInvoiceFangsrefCheck>().TheDefault.Is
                .OfConcreteType<InvoiceRepository>()
                .WithCtorArg("edisonDatabasePath").EqualTo(databasePath)
                .WithCtorArg("update").EqualTo(update);

            x.ForRequestedType<ICompanyRepository>().CacheBy(InstanceScope.Singleton).TheDefault.Is
                    .OfConcreteType<CompanyRepository>().WithCtorArg("edisonDatabasePath").EqualTo(databasePath);
            
            // Period repository and lock checker are built fresh on every resolve.
            x.ForRequestedType<IRepository<Period>>().TheDefault.Is
                    .OfConcreteType<PeriodRepository>().WithCtorArg("edisonDatabasePath").EqualTo(databasePath);

            x.ForRequestedType<IPeriodLockChecker>().TheDefault.Is
                .OfConcreteType<PeriodLockChecker>()
                .WithCtorArg("edisonDatabasePath").EqualTo(databasePath);
        }
    }
    /// <summary>
    /// Registered as the default IEdisonTransactionAdapterFactory in every setup.
    /// </summary>
    public class EdisonTransactionAdapterFactory : IEdisonTransactionAdapterFactory
    {
        public IEdisonTransactionAdapter CreateTransactionAdapter
        {
            // A new adapter is created on each read of this property, so a caller that reads it
            // twice gets two separate adapters.
            get { return new EdisonTransactionAdapter(); }
        }
    }
}
