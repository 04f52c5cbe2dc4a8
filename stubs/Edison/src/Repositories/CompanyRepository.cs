// Stand-in for Edison's company list (FORETAG.EXD in the data folder, Id;Name a line) and fiscal
// years (RAKENSKAPSAR.EXD in the company folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Edison.Model;

namespace Edison.Repositories.Potens
{
    public interface ICompanyRepository
    {
        /// <summary>
        /// Throws ArgumentException for an id that FORETAG.EXD lacks.
        /// </summary>
        Company Get(string id);
        IEnumerable<Company> GetAll();
    }

    public class CompanyRepository : ICompanyRepository
    {
        readonly string _edisonDatabasePath;

        public CompanyRepository(string edisonDatabasePath)
        {
            _edisonDatabasePath = edisonDatabasePath;
        }

        public Company Get(string id)
        {
            var company = GetAll().FirstOrDefault(c => c.Id == id);
            if (company == null)
                throw new ArgumentException("Företaget " + id + " finns inte i " + Path.Combine(_edisonDatabasePath, "FORETAG.EXD") + ".", "id");
            return company;
        }

        public IEnumerable<Company> GetAll()
        {
            return EdisonFiles.Rows(Path.Combine(_edisonDatabasePath, "FORETAG.EXD")).Select(c => new Company(c[0], c[1])).ToList();
        }
    }

    public class FiscalYearRepository : IFiscalYearRepository
    {
        readonly string _edisonDatabasePath;

        public FiscalYearRepository(string edisonDatabasePath)
        {
            _edisonDatabasePath = edisonDatabasePath;
        }

        IEnumerable<FiscalYear> _years(Company company)
        {
            return EdisonFiles.Rows(Path.Combine(_edisonDatabasePath, company.Id, "RAKENSKAPSAR.EXD"))
                .Select(c => new FiscalYear(c[0], EdisonFiles.Date(c[1]), EdisonFiles.Date(c[2]), c[3] == "1"))
                .OrderBy(y => y.StartDate).ToList();
        }

        public IEnumerable<FiscalYear> GetActiveYears(Company company)
        {
            return _years(company).Where(y => y.IsActive).ToList();
        }

        /// <summary>
        /// Throws EdisonFatalException when the company has no active year.
        /// </summary>
        public FiscalYear GetFirstActiveYear(Company company)
        {
            return GetActiveYears(company).FirstOrDefault()
                ?? throw new EdisonFatalException("Företaget " + company.Id + " har inget aktivt räkenskapsår.");
        }

        public string GetFirstActiveYearDirectory(Company company)
        {
            return GetFirstActiveYear(company).Directory;
        }

        public FiscalYear GetFiscalYear(Company company, DateTime date)
        {
            return _years(company).FirstOrDefault(y => y.IsWithinYear(date));
        }
    }

    /// <summary>
    /// Picks the fiscal year a job works in: the active year that holds today, else the first
    /// active year.
    /// </summary>
    public class ActiveYearPicker
    {
        readonly Company _company;
        readonly IFiscalYearRepository _fiscalYearRepository;

        public ActiveYearPicker(Company company, IFiscalYearRepository fiscalYearRepository)
        {
            _company = company;
            _fiscalYearRepository = fiscalYearRepository;
        }

        public IEnumerable<FiscalYear> GetActiveYearCandidates()
        {
            return _fiscalYearRepository.GetActiveYears(_company);
        }

        public FiscalYear GetActiveYear()
        {
            return GetActiveYearCandidates().FirstOrDefault(y => y.IsWithinYear(DateTime.Today))
                ?? _fiscalYearRepository.GetFirstActiveYear(_company);
        }
    }
}
