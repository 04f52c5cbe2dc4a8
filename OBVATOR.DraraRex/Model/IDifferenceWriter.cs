namespace Edison.Model
{
    /// <summary>
    /// Sends one kind of record's changes to the invoice-handling system; each method returns true
    /// when something was sent.
    /// </summary>
    public interface IDifferenceWriter<T>
    {
        bool New(T newValue, IJobResult jobResult);
        bool Updated(T oldValue, T newValue, IJobResult jobResult);
        bool Removed(T oldValue, IJobResult jobResult);
        void WriteStaticValues();
        bool IsNullWriter();
    }
}
