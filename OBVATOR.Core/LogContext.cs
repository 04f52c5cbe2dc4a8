/*
 * Log context codes; the single member is fixed at value 5.
 */
namespace OBVATOR.Core
{
    public enum LogContext
    {
        OBVATOR = 5
    }
}
