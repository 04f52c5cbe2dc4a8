/*
 * Null-object writer for any type. Every change call returns false and writes nothing,
 * WriteStaticValues does nothing, and IsNullWriter returns true so callers can tell it apart from
 * a real writer.
 */
using Edison.Model;

namespace OBVATOR.DraraRex.Null
{
    public class NullDifferenceWriter<T> : IDifferenceWriter<T>
    {
        public bool New(T newValue, IJobResult result)
        {
            return false;
        }

        public bool Updated(T oldValue, T newValue, IJobResult jobResult)
        {
            return false;
        }

        public bool Removed(T oldValue, IJobResult jobResult)
        {
            return false;
        }

        public void WriteStaticValues()
        {
        }

        public bool IsNullWriter()
        {
            return true;
        }
    }
}
