/*
 * Declares the services the core needs: a logger that records an action against a fiscal year,
 * object type, action and context, and a configurator that exposes the Edison database path and
 * builds repositories, year pickers and jobs for each company.
 */
using Edison.Model;
using Edison.Repositories.Potens;
using OBVATOR.Model;

namespace OBVATOR.Core
{
    public interface IBeHiLogger
    {
        void Logga(FiscalYear fiscalYear, LogObjectType objecttype, LogAction logaction, LogContext logcontext, string description);
    }
    
    public interface IConfigurator
    {
        string DatabasePath { get; }

        ICompanyRepository GetCompanyRepository();
        ActiveYearPicker GetActiveYearPicker(Company company);
        IJob GetJob(Company company, CompanyConfiguration companyConfiguration, bool fullSync, bool update);
        IFiscalYearRepository GetFiscalYearRepository();
        IRepository<T> GetRepository<T>(Company company, bool update);
    }
}
