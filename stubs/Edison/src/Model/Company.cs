// Stand-in for Edison's company types: a company of the data folder's FORETAG.EXD, and the
// snapshot of it that the last sync saw (the same register files under <Id>/SNAPSHOT/).
namespace Edison.Model
{
    public class Company
    {
        public Company(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; }
        public string Name { get; }

        public override string ToString()
        {
            return Id + " - " + Name;
        }
    }

    /// <summary>
    /// The copy of a company's registers that the last sync saw; repositories read it from
    /// &lt;Id&gt;/SNAPSHOT/.
    /// </summary>
    public class SnapshotCompany : Company
    {
        public SnapshotCompany(Company company) : base(company.Id, company.Name)
        {
        }
    }
}
