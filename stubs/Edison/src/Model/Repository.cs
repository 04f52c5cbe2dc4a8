// Stand-in for Edison's register access: every register of a company (or of its snapshot) read
// as one list sorted by key, with the file's timestamp and digest.
using System.Collections.Generic;

namespace Edison.Model
{
    public interface ITimestampAndEnumerable<T> : IEnumerable<T>
    {
        int Timestamp { get; }
    }

    public class TimestampList<T> : List<T>, ITimestampAndEnumerable<T>
    {
        public TimestampList(IEnumerable<T> items, int timestamp) : base(items)
        {
            Timestamp = timestamp;
        }

        public int Timestamp { get; }
    }

    public interface IRepository<T>
    {
        /// <summary>
        /// The register's records sorted by key; a missing register file is empty.
        /// </summary>
        ITimestampAndEnumerable<T> GetAll(Company company);
        /// <summary>
        /// Throws ArgumentException for an unknown key.
        /// </summary>
        T Get(Company company, string id);
        /// <summary>
        /// The register file's last write time as a number, -1 when there is no file.
        /// </summary>
        int GetTimestamp(Company company);
        /// <summary>
        /// A digest of the register file's content, "" when there is no file.
        /// </summary>
        string GetDigest(Company company, bool isSnapshot);
        /// <summary>
        /// Copies the current register file over the snapshot's.
        /// </summary>
        void SyncronizeTable(Company current, SnapshotCompany snapshot);
        void Save(T item, Company company);
    }
}
