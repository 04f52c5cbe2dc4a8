// Stand-in for BrightIdeasSoftware's OLVColumn (ObjectListView library, not served): a column whose
// cells show the row object's AspectName property and, with an ImageGetter, an image of the list.
using System.Drawing;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    /// <summary>
    /// Returns the key of the row's image in the list's SmallImageList.
    /// </summary>
    public delegate object ImageGetterDelegate(object rowObject);

    public class OLVColumn : ColumnHeader
    {
        /// <summary>
        /// Name of the row object's property shown in this column.
        /// </summary>
        public string AspectName { get; set; }

        public ImageGetterDelegate ImageGetter { get; set; }

        public Rectangle? CellPadding { get; set; }

        public bool Groupable { get; set; }

        public bool IsEditable { get; set; }

        public string HeaderImageKey { get; set; }

        /// <summary>
        /// The AspectName property of the row object read by reflection; null when it has none.
        /// </summary>
        public object GetValue(object rowObject)
        {
            var property = string.IsNullOrEmpty(AspectName) ? null : rowObject.GetType().GetProperty(AspectName);
            return property == null ? null : property.GetValue(rowObject, null);
        }
    }
}
