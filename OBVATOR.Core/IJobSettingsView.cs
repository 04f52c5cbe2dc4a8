using Edison.Model;

namespace OBVATOR.Core
{
    /// <summary>
    /// Settings screen for connections and fiscal years. RALTAVEX fields hold the financial system
    /// connection, with the user name and password relevant only when Windows authentication is
    /// off.
    /// </summary>
    public interface IJobSettingsView
    {
        bool CanChangeCompany { set; }
        Company SelectedCompany { get; }

        string RALTAVEXServerName { get; set; }
        string RALTAVEXDatabase { get; set; }

        bool RALTAVEXUseWindowsAuthentication { get; set; }
        string RALTAVEXUserName { get; set; }
        string RALTAVEXPassword { get; set; }

        string RALTAVEXCompanyId { get; set; }

        FiscalYear SelectedFiscalYear { get; }

        RALTAVEXType ChosenRALTAVEXType { get; set; }

        void AddCompany(Company company);

        /// <summary>
        /// Clear before adding fiscal years, so a newly chosen company does not keep the previous
        /// company's years.
        /// </summary>
        void ClearFiscalYears();
        void AddFiscalYear(FiscalYear fiscalYear);

        void ReportConnectionTest(bool success, string message);

        void SetError(string message);
        void ResetError();
        void SetSelectedFiscalYear(FiscalYear fiscalYear);
        /// <summary>
        /// Called when every company is already configured.
        /// </summary>
        void NoMoreCompaniesToConfigure();
    }
}
