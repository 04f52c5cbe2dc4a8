using Edison.Model;

namespace OBVATOR.DraraRex.Null
{
    public partial class NullFactory : IFHSFactory
    {
        /// <summary>
        /// Like the other two methods, returns a new no-op instance on every call, for any T.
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
    }
}
