/*
 * Builds a Palette client bound to one service URI, environment, login and update flag.
 */
using log4net;

namespace OBVATOR.DraraRex.Palette.WebService.ServiceClients
{
    public interface IPaletteClientFactory
    {
        IPaletteClient CreatePaletteClient(string uri, string database, string username, string password, bool update, ILog log);
    }
}
