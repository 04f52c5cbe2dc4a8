using System.Collections.Generic;
using System.Linq;
using Edison.Model;

namespace OBVATOR.DraraRex.Null
{
    /// <summary>
    /// A queue that is always empty and a connection that always answers.
    /// </summary>
    public class NullRepository : IFHSRepository
    {
        public IEnumerable<IInvoice> GetInvoicesInQueue(IJobResult jobResult)
        {
            return Enumerable.Empty<IInvoice>();
        }

        public void InsertInvoice()
        {
        }

        public string GetPaletteVersion()
        {
            return "";
        }

        public void CheckConnection()
        {
        }
    }
}
