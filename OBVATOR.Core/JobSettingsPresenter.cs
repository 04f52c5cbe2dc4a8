using System;
using System.Data.SqlClient;
using System.Linq;
using System.ServiceModel;
using Edison.Model;
using OBVATOR.DraraRex.Palette;
using Edison.Repositories.Potens;

namespace OBVATOR.Core
{
    /// <summary>
    /// Redigeringslogiken för aktuellt företags specifika inställningar. Kräver en implementation av <tt>IJobSettingsView</tt>. 
    /// Tanken är att editorns logik sköts av en instans av denna klass.
    /// </summary>
    public class JobSettingsPresenter
    {
        private readonly IJobSettingsView _view;
        private readonly Configuration _configuration;

        /// <summary>
        /// Skapar en instans av <tt>JobSettingsPresenter</tt>.
        /// </summary>
        /// <param name="view">En implementation av den vy som definierats i interfacet <tt>IJobSettingsView</tt>.</param>
        /// <param name="configuration">Den konfiguration som är tänkt att redigeras</param>
        public JobSettingsPresenter(IJobSettingsView view, Configuration configuration)
        {
            _view = view;
            _configuration = configuration;
        }

        /// <summary>
        /// Skall anropas först i entry-metoden i en implementation av interfacet <tt>IJobSettingsView</tt>.
        /// </summary>
        /// <param name="company">Det företag som skall redigeras, om <tt>null</tt> kan en lista för val fyllas och neråtdrag påbörjas.</param>
        public void Initialize(Company company)
        {
            if (company != null)
            {
                _view.CanChangeCompany = false;
                _view.AddCompany(company);
                // Assumes the company is already in the configuration.
                var editedCompany = _configuration[company.Id];
                var raltavexFactory = editedCompany.RALTAVEXFactory;
                _setSettingsForJob(raltavexFactory);
                _view.RALTAVEXCompanyId = raltavexFactory.GetRALTAVEXCompanyId();
                return;
            }

            _view.CanChangeCompany = true;
            if (_configuration.Companies.Count > 0)
            {
                // Form fields are pre-filled from the last configured company, to save retyping
                // shared connection details.
                var latestConfigured = _configuration.Companies[_configuration.Companies.Count - 1];
                _setSettingsForJob(latestConfigured.RALTAVEXFactory);
            }
            var companies = _populateListOfSelectableCompanies();
            // Zero means every company in the repository is already configured.
            if (companies == 0)
            {
                _view.NoMoreCompaniesToConfigure();
            }
        }

        private void _setSettingsForJob(IFHSFactory raltavexFactory)
        {
            // The type is read back from the view before the switch. For types with no case, the
            // connection fields are left untouched.
            _view.ChosenRALTAVEXType = raltavexFactory.GetRALTAVEXType();
            switch (_view.ChosenRALTAVEXType)
            {
                case RALTAVEXType.Palette:
                    _view.RALTAVEXServerName = raltavexFactory.GetUrl();
                    _view.RALTAVEXDatabase = raltavexFactory.GetDatabase();
                    _view.RALTAVEXUserName = raltavexFactory.GetUsername();
                    _view.RALTAVEXPassword = raltavexFactory.GetPassword();
                    break;
                case RALTAVEXType.Winscribe:
                    _view.RALTAVEXServerName = raltavexFactory.GetUrl();
                    _view.RALTAVEXUserName = raltavexFactory.GetUsername();
                    _view.RALTAVEXPassword = raltavexFactory.GetPassword();
                    break;
            }
        }

        private int _populateListOfSelectableCompanies()
        {
            Configurator configurator = new Configurator(ObvatorSettings.EdisonPath);
            ICompanyRepository companyRepository = configurator.GetCompanyRepository();

            // A snapshot of the configuration, taken so the lookup below does not touch the live
            // collection while the view is being filled.
            var configurations = _configuration.Companies.ToList();

            int count = 0;
            foreach (var currentCompany in companyRepository.GetAll())
            {
                //Om bolaget inte redan finns konfigurerat ska det läggas till i listan med företag som går att välja i editorn
                if (!configurations.Any(configuration => configuration.CompanyId == currentCompany.Id))
                {
                    _view.AddCompany(currentCompany);
                    count++;
                }
            }


            return count;
        }

        private string _obvatorConfPath
        {
            get { return ObvatorSettings.EdisonPath + "\\obvator.conf"; }
        }

        /// <summary>
        /// Anropas om editorn vill meddela att användaren valt ett nytt bolag i listan.
        /// </summary>
        /// <param name="company"></param>
        public void SelectedCompanyChanged(Company company)
        {
            // Old years and error text are cleared first, so a failed lookup never leaves the
            // previous company's years visible.
            _view.ClearFiscalYears();
            _view.ResetError();

            try
            {
                Configurator configurator = new Configurator(ObvatorSettings.EdisonPath);
                ActiveYearPicker activeYearPicker = configurator.GetActiveYearPicker(company);
                foreach (var year in activeYearPicker.GetActiveYearCandidates())
                {
                    _view.AddFiscalYear(year);
                }

                // A saved fiscal year is selected only if it was saved earlier. Otherwise the
                // view's default selection stays.
                if (_configuration.Contains(company.Id) && _configuration[company.Id].FiscalYear != null)
                {
                    _view.SetSelectedFiscalYear(_configuration[company.Id].FiscalYear);
                }
            }
            catch (Exception ex)
            {
                _view.SetError(ex.Message);
            }
        }

        // testa inställningar
        /// <summary>
        /// Skall anropas då användaren aktiverat nedåtdraget för test av aktuell RALTAVEX-inställning.
        /// </summary>
        public void TestConnection()
        {
            // Created outside the try block, so an unsupported RALTAVEX type throws to the caller
            // instead of being reported as a failed test.
            var raltavexFactory = _createRALTAVEXFactory();
            try
            {
                // The false argument is passed through to the factory. The test only calls
                // CheckConnection and saves nothing.
                var repository = raltavexFactory.GetRALTAVEXRepository(false);
                repository.CheckConnection();
                _view.ReportConnectionTest(true, "Allt ser ut att fungera som förväntat");
            }
            catch (SqlException x)
            {
                string error;
                // Known SQL Server error numbers are mapped to Swedish user messages. Any other
                // number shows the raw message.
                switch (x.Number)
                {
                    case 53:
                        error = "Lyckades inte skapa en uppkoppling till SQL Server";
                        break;
                    case 18456:
                        error = "Felaktigt användarnamn och/eller lösenord.";
                        break;
                    case 4060:
                        error = "Kan inte öppna databasen.";
                        break;
                    case 2812:
                        error = "Det ser inte ut som om detta är en Palette-databas";
                        break;
                    default:
                        error = "Ett SQL Server-fel uppstod:\r\n" + x.Message;
                        break;
                }

                _view.ReportConnectionTest(false, error);
            }
            catch (EndpointNotFoundException)
            {
                _view.ReportConnectionTest(false,
                                     "Det finns ingen server som lyssnar på den addressen.");
            }
            catch (ProtocolException x)
            {
                _view.ReportConnectionTest(false,
                                     "Något gick fel i kontakten med web servern: " + Environment.NewLine + x.Message);
            }

            catch (Exception ex)
            {
                _view.ReportConnectionTest(false, ex.Message);
            }
        }

        /// <summary>
        /// Only Palette can be built. Every other type throws, and so does SaveSettings for it.
        /// </summary>
        private IFHSFactory _createRALTAVEXFactory()
        {
            var raltavexType = _view.ChosenRALTAVEXType;
            switch (raltavexType)
            {
                case RALTAVEXType.Palette:
                    return PaletteFactory.CreateSoapFactory(_view.RALTAVEXServerName, _view.RALTAVEXCompanyId, _view.SelectedCompany.Id, _view.RALTAVEXDatabase, _view.RALTAVEXUserName, _view.RALTAVEXPassword);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private string _buildConnectionString()
        {
            var sb = new SqlConnectionStringBuilder();
            sb.DataSource = _view.RALTAVEXServerName;
            sb.InitialCatalog = _view.RALTAVEXDatabase;


            if (_view.RALTAVEXUseWindowsAuthentication)
            {
                sb.IntegratedSecurity = true;
            }
            else
            {
                sb.IntegratedSecurity = false;
                sb.UserID = _view.RALTAVEXUserName;
                sb.Password = _view.RALTAVEXPassword;
            }

            return sb.ConnectionString;
        }

        /// <summary>
        /// Skall anropas om editorn vill meddela editorklassen att spara aktuella inställningar.
        /// </summary>
        /// <returns>true om alla värden validerats som riktiga i klassen, annars false.</returns>
        public bool SaveSettings()
        {
            // The settings are saved without validation, so the method always returns true or
            // throws. The flags and the 0 are fixed values for each new configuration, and it
            // replaces any earlier one for the company.
            var configuration = new CompanyConfiguration(_view.SelectedCompany.Id, false, false, 0, _createRALTAVEXFactory());
            configuration.FiscalYear = _view.SelectedFiscalYear;
            _configuration.Save(configuration);
            // Writes the whole configuration, with every company in it, to obvator.conf in the Edison
            // directory.
            Configuration.SaveToDisk(_obvatorConfPath, _configuration);
            return true;
        }
    }
}
