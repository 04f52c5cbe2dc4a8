// Stand-in for Edison's master-data records (accounts, cost pools, projects, periods,
// currencies, VAT codes, suppliers), each one line of its register file; README.md lists the
// columns.
using System;
using System.Linq;

namespace Edison.Model
{
    /// <summary>
    /// A record that the sync matches between snapshot and current data by its key.
    /// </summary>
    public interface IAmMatchable
    {
        string Key { get; }
    }

    /// <summary>
    /// One line of a register file: ordered by key, equal only when every column is equal, so a
    /// changed record shows up as not equal under the same key.
    /// </summary>
    public abstract class Record<T> : IComparable<T>, IAmMatchable where T : IAmMatchable
    {
        protected readonly string[] _columns;

        protected Record(string[] columns)
        {
            _columns = columns;
        }

        public virtual string Key { get { return _columns[0]; } }

        public int CompareTo(T other)
        {
            return string.CompareOrdinal(Key, other.Key);
        }

        public override bool Equals(object obj)
        {
            var other = obj as Record<T>;
            return other != null && _columns.SequenceEqual(other._columns);
        }

        public override int GetHashCode()
        {
            return Key.GetHashCode();
        }

        public override string ToString()
        {
            return _columns[0] + " " + _columns[1];
        }
    }

    public interface IAccount : IComparable<IAccount>, IAmMatchable
    {
        string Number { get; }
        string Name { get; }
        bool RequiresProject { get; }
        bool RequiresCostPool { get; }
        bool Blocked { get; }
    }

    /// <summary>
    /// KONTO.EXD: Number;Name;RequiresProject;RequiresCostPool;Blocked.
    /// </summary>
    public class Account : Record<IAccount>, IAccount
    {
        public Account(params string[] columns) : base(columns) { }

        public string Number { get { return _columns[0]; } }
        public string Name { get { return _columns[1]; } }
        public bool RequiresProject { get { return _columns[2] == "1"; } }
        public bool RequiresCostPool { get { return _columns[3] == "1"; } }
        public bool Blocked { get { return _columns[4] == "1"; } }
    }

    public interface ICostPool : IComparable<ICostPool>, IAmMatchable
    {
        string Id { get; }
        string Name { get; }
        bool Blocked { get; }
    }

    /// <summary>
    /// KST.EXD: Id;Name;Blocked.
    /// </summary>
    public class CostPool : Record<ICostPool>, ICostPool
    {
        public CostPool(string[] columns) : base(columns) { }

        public string Id { get { return _columns[0]; } }
        public string Name { get { return _columns[1]; } }
        public bool Blocked { get { return _columns[2] == "1"; } }
    }

    /// <summary>
    /// PROJEKT.EXD: Id;Name;Blocked.
    /// </summary>
    public class Project : Record<Project>
    {
        public Project(string[] columns) : base(columns) { }

        public string Id { get { return _columns[0]; } }
        public string Name { get { return _columns[1]; } }
        public bool Blocked { get { return _columns[2] == "1"; } }
    }

    /// <summary>
    /// PERIOD.EXD: Year;Number;Name;StartDate;EndDate;Locked; keyed by year and number.
    /// </summary>
    public class Period : Record<Period>
    {
        public Period(string[] columns) : base(columns) { }

        public override string Key { get { return Year.ToString("0000") + Number.ToString("00"); } }
        public int Year { get { return int.Parse(_columns[0], EdisonFiles.Invariant); } }
        public int Number { get { return int.Parse(_columns[1], EdisonFiles.Invariant); } }
        public string Name { get { return _columns[2]; } }
        public DateTime StartDate { get { return EdisonFiles.Date(_columns[3]); } }
        public DateTime EndDate { get { return EdisonFiles.Date(_columns[4]); } }
        public bool Locked { get { return _columns[5] == "1"; } }

        public override string ToString()
        {
            return string.Format("{0}-{1:00} {2}", Year, Number, Name);
        }
    }

    /// <summary>
    /// VALUTA.EXD: Code;Rate;Date (an empty rate is unknown; Date is the rate's date).
    /// </summary>
    public class Currency : Record<Currency>
    {
        public Currency(string[] columns) : base(columns) { }

        public string Code { get { return _columns[0]; } }
        public double? Rate { get { return _columns[1] == "" ? (double?)null : double.Parse(_columns[1], EdisonFiles.Invariant); } }
        public DateTime Date { get { return EdisonFiles.Date(_columns[2]); } }
    }

    /// <summary>
    /// MOMS.EXD: Code;Name;Account;Percentage.
    /// </summary>
    public class VatInformation : Record<VatInformation>
    {
        public VatInformation(string[] columns) : base(columns) { }

        public string Code { get { return _columns[0]; } }
        public string Name { get { return _columns[1]; } }
        public string Account { get { return _columns[2]; } }
        public double Percentage { get { return double.Parse(_columns[3], EdisonFiles.Invariant); } }
    }

    public interface ISupplier : IComparable<ISupplier>, IAmMatchable
    {
        string Id { get; }
        string Name { get; }
        int Type { get; }
        string OrgNr { get; }
        string BankGiro { get; }
        string PlusGiro { get; }
        string GraceDays { get; }
        string Currency { get; }
        string DebtAccount { get; }
        string CostAccount { get; }
        string VatCode { get; }
        bool? Blocked { get; }
    }

    /// <summary>
    /// LEV.EXD: Id;Name;Type;OrgNr;BankGiro;PlusGiro;GraceDays;Currency;DebtAccount;CostAccount;
    /// VatCode;Blocked (an empty Blocked is unknown).
    /// </summary>
    public class Supplier : Record<ISupplier>, ISupplier
    {
        public Supplier(string[] columns) : base(columns) { }

        public string Id { get { return _columns[0]; } }
        public string Name { get { return _columns[1]; } }
        public int Type { get { return int.Parse(_columns[2], EdisonFiles.Invariant); } }
        public string OrgNr { get { return _columns[3]; } }
        public string BankGiro { get { return _columns[4]; } }
        public string PlusGiro { get { return _columns[5]; } }
        public string GraceDays { get { return _columns[6]; } }
        public string Currency { get { return _columns[7]; } }
        public string DebtAccount { get { return _columns[8]; } }
        public string CostAccount { get { return _columns[9]; } }
        public string VatCode { get { return _columns[10]; } }
        public bool? Blocked { get { return _columns[11] == "" ? (bool?)null : _columns[11] == "1"; } }
    }
}
