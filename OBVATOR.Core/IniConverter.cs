/*
 * Reads an INI file of company sections and lazily yields one CompanyConfiguration per section,
 * skipping the two sections that hold OBVATOR's own settings. Each company section is read key by
 * key through IniFile. The System key picks the branch, and a value that matches neither known
 * system stops enumeration with an exception.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Edison.Model;
using Edison.Repositories.Potens;

namespace OBVATOR.Core
{
    public class IniConverter
    {
        private readonly string m_file;
        private readonly IniFile m_iniFile;

        public IniConverter(string file)
        {
            m_file = file;
            m_iniFile = new IniFile();
        }

        /// <summary>
        /// An iterator: nothing is read until the result is enumerated, and the sections before a
        /// bad one have already been yielded when the exception is thrown.
        /// </summary>
        public IEnumerable<CompanyConfiguration> Read()
        {
            var sections = m_iniFile.SectionNames(m_file);

            foreach (var section in sections)
            {
                if (section == "OBVATOR Inställning" || section == "OBVATOR Synkarbeten")
                    continue;

                var raltavex = m_iniFile.ReadString(m_file, section, "System");
                var builder = new SqlConnectionStringBuilder
                {
                    DataSource = m_iniFile.ReadString(m_file, section, "Server"),
                    IntegratedSecurity = false,
                    UserID = m_iniFile.ReadString(m_file, section, "Användare"),
                    Password = m_iniFile.ReadString(m_file, section, "Lösenord"),
                    InitialCatalog = m_iniFile.ReadString(m_file, section, "Databas")
                };
                var companyId = m_iniFile.ReadString(m_file, section, "FöretagsID");
                var raltavexCompany = m_iniFile.ReadString(m_file, section, "BolagsID");

                IFHSFactory raltavexFactory;
                // Matching is exact and case-sensitive, so any other System value throws.
                if (raltavex == "Conrab Opto")
                {
                    raltavexFactory = null;
                }
                else if (raltavex == "Palette 5.0")
                {
                    raltavexFactory = null;
                }
                else
                    throw new ApplicationException("Couldn't read OBVATOR.INI!");

                yield return new CompanyConfiguration(companyId, false, false, 0, raltavexFactory);
            }
        }
    }
}
