using log4net;

namespace OBVATOR.DraraRex.Palette.WebService.ServiceClients
{
    /// <summary>
    /// Creates clients that call the Palette web service over SOAP.
    /// </summary>
    public class PaletteClientFactory : IPaletteClientFactory
    {
        public IPaletteClient CreatePaletteClient(string uri, string database, string username, string password, bool update, ILog log)
        {
            return new PaletteSoapClient(uri, database, username, password, update);
        }
    }
}
