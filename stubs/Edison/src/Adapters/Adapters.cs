// Stand-in for Edison's table and transaction adapters, which the project registers but never
// calls into: kept as plain types.
namespace Edison.Potens.Adapters
{
    public interface IEdisonTableFactory
    {
    }

    public class EdisonTableFactory : IEdisonTableFactory
    {
    }

    public class CachingEdisonTableFactory : IEdisonTableFactory
    {
        public CachingEdisonTableFactory(IEdisonTableFactory inner)
        {
        }
    }

    public interface IEdisonTransactionAdapter
    {
    }

    public class EdisonTransactionAdapter : IEdisonTransactionAdapter
    {
    }

    public interface IEdisonTransactionAdapterFactory
    {
        IEdisonTransactionAdapter CreateTransactionAdapter { get; }
    }
}
