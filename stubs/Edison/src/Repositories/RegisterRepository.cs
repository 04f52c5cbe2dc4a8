// Stand-in for Edison's register repositories: each register is a semicolon-separated file in the
// company folder, <Id>/<FILE>.EXD, and its snapshot copy in <Id>/SNAPSHOT/<FILE>.EXD.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Edison.Model;

namespace Edison.Repositories.Potens
{
    public abstract class RegisterRepository<T> : IRepository<T> where T : IComparable<T>, IAmMatchable
    {
        protected readonly string _edisonDatabasePath;
        readonly string _fileName;
        readonly Func<string[], T> _create;

        protected RegisterRepository(string edisonDatabasePath, string fileName, Func<string[], T> create)
        {
            _edisonDatabasePath = edisonDatabasePath;
            _fileName = fileName;
            _create = create;
        }

        protected string PathOf(Company company, bool isSnapshot = false)
        {
            var folder = isSnapshot || company is SnapshotCompany ? "SNAPSHOT" : "";
            return Path.Combine(_edisonDatabasePath, company.Id, folder, _fileName);
        }

        protected virtual IEnumerable<T> Read(Company company)
        {
            return EdisonFiles.Rows(PathOf(company)).Select(_create);
        }

        public ITimestampAndEnumerable<T> GetAll(Company company)
        {
            var items = Read(company).ToList();
            items.Sort();
            return new TimestampList<T>(items, GetTimestamp(company));
        }

        public T Get(Company company, string id)
        {
            var item = GetAll(company).FirstOrDefault(x => x.Key == id);
            if (item == null)
                throw new ArgumentException(string.Format("{0} finns inte i {1} för företag {2}.", id, _fileName, company.Id), "id");
            return item;
        }

        /// <summary>
        /// The last write time folded into a non-negative int, so any change of it gives another
        /// number.
        /// </summary>
        public int GetTimestamp(Company company)
        {
            var path = PathOf(company);
            if (!File.Exists(path)) return -1;
            var ticks = File.GetLastWriteTimeUtc(path).Ticks;
            return (int)(ticks ^ (ticks >> 32)) & int.MaxValue;
        }

        public string GetDigest(Company company, bool isSnapshot)
        {
            var path = PathOf(company, isSnapshot);
            if (!File.Exists(path)) return "";
            using (var md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(File.ReadAllBytes(path))).Replace("-", "");
            }
        }

        /// <summary>
        /// The copy keeps the file's last write time, so both timestamps and digests then match.
        /// </summary>
        public void SyncronizeTable(Company current, SnapshotCompany snapshot)
        {
            var source = PathOf(current);
            var target = PathOf(snapshot);
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            if (File.Exists(source))
                File.Copy(source, target, true);
            else
                File.Delete(target);
        }

        public virtual void Save(T item, Company company)
        {
            throw new NotSupportedException("Registret " + _fileName + " skrivs inte härifrån.");
        }
    }

    public class AccountRepository : RegisterRepository<IAccount>
    {
        public AccountRepository(string edisonDatabasePath) : base(edisonDatabasePath, "KONTO.EXD", c => new Account(c)) { }
    }

    public class CostPoolRepository : RegisterRepository<ICostPool>
    {
        public CostPoolRepository(string edisonDatabasePath) : base(edisonDatabasePath, "KST.EXD", c => new CostPool(c)) { }
    }

    public class ProjectRepository : RegisterRepository<Project>
    {
        public ProjectRepository(string edisonDatabasePath) : base(edisonDatabasePath, "PROJEKT.EXD", c => new Project(c)) { }
    }

    public class PeriodRepository : RegisterRepository<Period>
    {
        public PeriodRepository(string edisonDatabasePath) : base(edisonDatabasePath, "PERIOD.EXD", c => new Period(c)) { }
    }

    public class CurrencyRepository : RegisterRepository<Currency>
    {
        public CurrencyRepository(string edisonDatabasePath) : base(edisonDatabasePath, "VALUTA.EXD", c => new Currency(c)) { }
    }

    public class VatRepository : RegisterRepository<VatInformation>
    {
        public VatRepository(string edisonDatabasePath) : base(edisonDatabasePath, "MOMS.EXD", c => new VatInformation(c)) { }
    }

    public class SupplierRepository : RegisterRepository<ISupplier>
    {
        public SupplierRepository(string edisonDatabasePath) : base(edisonDatabasePath, "LEV.EXD", c => new Supplier(c)) { }
    }

    public interface IPeriodLockChecker
    {
        bool PeriodIsLocked(Company company, DateTime date);
    }

    /// <summary>
    /// A date is locked when a locked period of PERIOD.EXD holds it.
    /// </summary>
    public class PeriodLockChecker : IPeriodLockChecker
    {
        readonly PeriodRepository _periodRepository;

        public PeriodLockChecker(string edisonDatabasePath)
        {
            _periodRepository = new PeriodRepository(edisonDatabasePath);
        }

        public bool PeriodIsLocked(Company company, DateTime date)
        {
            return _periodRepository.GetAll(company).Any(p => p.Locked && p.StartDate <= date.Date && date.Date <= p.EndDate);
        }
    }
}
