/*
 * Null-object factory that meets IFHSFactory without any RALTAVEX connection. The writers,
 * repository and status reporter it returns are do-nothing null implementations. Its connection
 * settings are empty strings and the type it reports is Palette. A CompanyConfiguration built from
 * it still refers to this factory, like one built from any other factory.
 */
using Edison.Model;

namespace OBVATOR.DraraRex.Null
{
    public class NullFactory : IFHSFactory
    {
        /// <summary>
        /// A new NullDifferenceWriter is created on each call for any T, so unlike
        /// BaseRALTAVEXFactory this never throws for an unknown type.
        /// </summary>
        public IDifferenceWriter<T> GetDifferenceWriter<T>(bool update)
        {
            return new NullDifferenceWriter<T>();
        }

        public IFHSRepository GetRALTAVEXRepository(bool update)
        {
            return new NullRepository();
        }

        public IFHSStatusReporter GetRALTAVEXStatusReporter(bool update)
        {
            return new NullStatusReporter();
        }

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
