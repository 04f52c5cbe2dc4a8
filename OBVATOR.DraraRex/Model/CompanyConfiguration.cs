/*
 * Carries one configured job's settings to the code that runs it: the Edison company id, the
 * paused and muted flags, the count of successive errors and the RALTAVEX factory.
 */
namespace Edison.Model
{
    /// <summary>
    /// One configured job: the Edison company, its flags and its RALTAVEX connection.
    /// </summary>
    public class CompanyConfiguration
    {
        public CompanyConfiguration(string companyId, bool paused, bool muted, int successiveErrorCount, IFHSFactory factory)
        {
            CompanyId = companyId;
            Paused = paused;
            Muted = muted;
            SuccessiveErrorCount = successiveErrorCount;
            RALTAVEXFactory = factory;
        }

        /// <summary>
        /// CompanyId and RALTAVEXFactory are fixed at construction, while the flags and error count
        /// stay settable; the constructor never sets FiscalYear.
        /// </summary>
        public string CompanyId { get; private set; }
        public bool Paused { get; set; }
        public bool Muted { get; set; }
        public int SuccessiveErrorCount { get; set; }
        public FiscalYear FiscalYear { get; set; }
        public IFHSFactory RALTAVEXFactory { get; private set; }
    }
}
