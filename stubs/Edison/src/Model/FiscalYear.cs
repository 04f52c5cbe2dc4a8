// Stand-in for Edison's fiscal years: RAKENSKAPSAR.EXD in the company folder, one year a line
// (Directory;StartDate;EndDate;Active), each with its own sub-folder of the company folder.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Edison.Model
{
    public interface IFiscalYear
    {
        DateTime StartDate { get; }
        DateTime EndDate { get; }
        bool IsWithinYear(DateTime date);
    }

    public class FiscalYear : IFiscalYear
    {
        public FiscalYear(string directory, DateTime startDate, DateTime endDate, bool isActive)
        {
            Directory = directory;
            StartDate = startDate;
            EndDate = endDate;
            IsActive = isActive;
        }

        /// <summary>
        /// The year's sub-folder of the company folder.
        /// </summary>
        public string Directory { get; }
        public DateTime StartDate { get; }
        public DateTime EndDate { get; }
        public bool IsActive { get; }

        public bool IsWithinYear(DateTime date)
        {
            return StartDate <= date.Date && date.Date <= EndDate;
        }

        public override string ToString()
        {
            return EdisonFiles.Text(StartDate) + " - " + EdisonFiles.Text(EndDate);
        }
    }

    public static class FiscalYearExtensions
    {
        public static bool IsWithinYears(this IEnumerable<FiscalYear> fiscalYears, DateTime date)
        {
            return fiscalYears.Any(year => year.IsWithinYear(date));
        }
    }

    public interface IFiscalYearRepository
    {
        /// <summary>
        /// The active years, earliest first.
        /// </summary>
        IEnumerable<FiscalYear> GetActiveYears(Company company);
        FiscalYear GetFirstActiveYear(Company company);
        string GetFirstActiveYearDirectory(Company company);
        /// <summary>
        /// The year that holds the date, or null when no year does.
        /// </summary>
        FiscalYear GetFiscalYear(Company company, DateTime date);
    }
}
