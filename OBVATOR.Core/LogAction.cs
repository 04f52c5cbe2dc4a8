/*
 * Log action codes; the single member carries the explicit value 1.
 */
namespace OBVATOR.Core
{
    public enum LogAction
    {
        NyPost = 1,

    }
}
