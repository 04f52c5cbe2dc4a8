namespace Edison.Model
{
    /// <summary>
    /// What a sync run changed, warned about or failed on; JobResult in Core is the implementation.
    /// </summary>
    public interface IJobResult
    {
        void Add(ModelType modelType);
        void Update(ModelType modelType);
        void Remove(ModelType modelType);
        void Damaged(string message);
        bool HasChanges { get; }
        bool HasDamagedInvoices { get; }
        bool HasErrors { get; }
        bool HasWarnings { get; }
        bool IsEmpty { get; }
        void AddFutureInvoice();
        void Error(string message);
        void Warning(string message);
        string ToShortString();
        string ToShortString(ModelType modelType);
    }
}
