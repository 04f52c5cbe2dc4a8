/*
 * Log object type codes; the single member is set to 120.
 */
namespace OBVATOR.Core
{
    public enum LogObjectType
    {
        Leverantorsfaktura = 120
    }
}
