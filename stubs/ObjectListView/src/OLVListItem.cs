// Stand-in for BrightIdeasSoftware's OLVListItem and OLVIgnoreAttribute (ObjectListView library,
// not served): a list row that remembers the object it shows.
using System;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public class OLVListItem : ListViewItem
    {
        public OLVListItem(object rowObject)
        {
            RowObject = rowObject;
        }

        public object RowObject { get; private set; }
    }

    /// <summary>
    /// Marks a property that is no column of its own.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class OLVIgnoreAttribute : Attribute
    {
    }
}
