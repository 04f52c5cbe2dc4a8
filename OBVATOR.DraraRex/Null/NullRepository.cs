using System.Collections.Generic;
using System.Linq;
using Edison.Model;

namespace OBVATOR.DraraRex.Null
{
    /// <summary>
    /// A queue that is always empty and a connection that always answers.
    /// </summary>
    public class NullRepository : IFHSRepository
    {
        public IEnumerable<IInvoice> GetInvoicesInQueue(IJobResult jobResult)
        {
            return Enumerable.Empty<IInvoice>();
        }

        public void InsertInvoice()
        {
        }

        public string GetPaletteVersion()
        {
            return "";
        }

        public void CheckConnection()
        {
        }
    }

    public partial class NullStatusReporter
    {
        public void LockFailed(IInvoice invoice, string message)
        {
        }
    }

    public partial class NullFactory
    {
        public CompanyConfiguration GetCompanyConfiguration(string edisonCompanyId, bool paused, bool muted, int successiveErrorCount)
        {
            return new CompanyConfiguration(edisonCompanyId, paused, muted, successiveErrorCount, this);
        }

        /// <summary>
        /// A null connection has no settings, so nothing is written.
        /// </summary>
        public void SaveTo(System.Xml.XmlWriter xmlWriter)
        {
        }

        public string GetUrl()
        {
            return "";
        }

        public string GetRALTAVEXCompanyId()
        {
            return "";
        }

        public RALTAVEXType GetRALTAVEXType()
        {
            return RALTAVEXType.Palette;
        }

        public string GetDatabase()
        {
            return "";
        }

        public string GetUsername()
        {
            return "";
        }

        public string GetPassword()
        {
            return "";
        }
    }
}
