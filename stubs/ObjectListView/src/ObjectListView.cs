// Stand-in for BrightIdeasSoftware's ObjectListView (ObjectListView library, not served): a Details
// ListView whose rows are objects, shown through the OLVColumns' AspectNames and ImageGetters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public class ObjectListView : ListView, ISupportInitialize
    {
        private bool _filling;

        public ObjectListView()
        {
            AllColumns = new List<OLVColumn>();
        }

        public List<OLVColumn> AllColumns { get; private set; }

        /// <summary>
        /// Name of the row object's bool property that the row's check box shows and sets.
        /// </summary>
        public string CheckedAspectName { get; set; }

        public string EmptyListMsg { get; set; }

        public bool ShowImagesOnSubItems { get; set; }

        public bool PersistentCheckBoxes { get; set; }

        /// <summary>
        /// The first selected row, or null.
        /// </summary>
        public OLVListItem SelectedItem
        {
            get { return SelectedItems.Count == 0 ? null : (OLVListItem)SelectedItems[0]; }
        }

        /// <summary>
        /// Index of the first selected row, -1 when none; setting it selects only that row.
        /// </summary>
        public int SelectedIndex
        {
            get { return SelectedIndices.Count == 0 ? -1 : SelectedIndices[0]; }
            set
            {
                SelectedIndices.Clear();
                if (value >= 0)
                {
                    Items[value].Selected = true;
                    Items[value].Focused = true;
                    Items[value].EnsureVisible();
                }
            }
        }

        /// <summary>
        /// The designer's property settings are made between these two as one update.
        /// </summary>
        void ISupportInitialize.BeginInit()
        {
            BeginUpdate();
        }

        void ISupportInitialize.EndInit()
        {
            EndUpdate();
        }

        /// <summary>
        /// Replaces the rows with one row per object, kept in the current sort order. Called from
        /// another thread, it runs on the list's thread.
        /// </summary>
        public void SetObjects(IEnumerable objects)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<IEnumerable>(SetObjects), objects);
                return;
            }

            _filling = true;
            BeginUpdate();
            Items.Clear();
            foreach (var rowObject in objects)
            {
                var item = new OLVListItem(rowObject);
                FillItem(item);
                Items.Add(item);
            }

            if (ListViewItemSorter != null)
            {
                Sort();
            }

            EndUpdate();
            _filling = false;
        }

        /// <summary>
        /// Shows the object's current property values again in its row. Called from another thread,
        /// it runs on the list's thread.
        /// </summary>
        public void RefreshObject(object rowObject)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<object>(RefreshObject), rowObject);
                return;
            }

            var item = FindItem(rowObject);
            if (item == null)
            {
                return;
            }

            _filling = true;
            FillItem(item);
            _filling = false;
            Invalidate();
        }

        public void SelectObject(object rowObject)
        {
            var item = FindItem(rowObject);
            if (item != null)
            {
                SelectedIndex = item.Index;
            }
        }

        /// <summary>
        /// Called from another thread, it runs on the list's thread.
        /// </summary>
        public void Sort(OLVColumn column, SortOrder order)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<OLVColumn, SortOrder>(Sort), column, order);
                return;
            }

            Sorting = order;
            ListViewItemSorter = new ColumnComparer(column, order);
            Sort();
        }

        /// <summary>
        /// Sorts by the column at the index: ascending, or the other way round when it was already
        /// the sort column.
        /// </summary>
        public void Sort(int columnIndex)
        {
            var current = ListViewItemSorter as ColumnComparer;
            var order = current != null && current.Column.Index == columnIndex && current.Order == SortOrder.Ascending
                ? SortOrder.Descending
                : SortOrder.Ascending;
            Sort((OLVColumn)Columns[columnIndex], order);
        }

        private OLVListItem FindItem(object rowObject)
        {
            return Items.Cast<OLVListItem>().FirstOrDefault(item => ReferenceEquals(item.RowObject, rowObject));
        }

        private void FillItem(OLVListItem item)
        {
            item.SubItems.Clear();
            for (var i = 0; i < Columns.Count; i++)
            {
                var value = ((OLVColumn)Columns[i]).GetValue(item.RowObject);
                var text = value == null ? "" : value.ToString();
                if (i == 0)
                {
                    item.Text = text;
                }
                else
                {
                    item.SubItems.Add(text);
                }
            }

            if (!string.IsNullOrEmpty(CheckedAspectName))
            {
                item.Checked = (bool)item.RowObject.GetType().GetProperty(CheckedAspectName).GetValue(item.RowObject, null);
            }
        }

        /// <summary>
        /// A box toggled by the user is written to the row object before the event is raised;
        /// the list's own updates raise nothing.
        /// </summary>
        protected override void OnItemChecked(ItemCheckedEventArgs e)
        {
            if (_filling)
            {
                return;
            }

            var item = (OLVListItem)e.Item;
            if (!string.IsNullOrEmpty(CheckedAspectName))
            {
                item.RowObject.GetType().GetProperty(CheckedAspectName).SetValue(item.RowObject, item.Checked, null);
            }

            base.OnItemChecked(e);
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            e.DrawDefault = View != View.Details;
            base.OnDrawItem(e);
        }

        /// <summary>
        /// A cell of a column with an ImageGetter shows the SmallImageList image of the returned key
        /// before its text; other cells are drawn as usual.
        /// </summary>
        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            var column = (OLVColumn)e.Header;
            if (column.ImageGetter == null || !(ShowImagesOnSubItems || e.ColumnIndex == 0))
            {
                e.DrawDefault = true;
                base.OnDrawSubItem(e);
                return;
            }

            var highlight = e.Item.Selected && Focused;
            var back = highlight ? SystemColors.Highlight : e.Item.Selected && !HideSelection ? SystemColors.Control : e.Item.BackColor;
            using (var brush = new SolidBrush(back))
            {
                e.Graphics.FillRectangle(brush, e.Bounds);
            }

            var textBounds = e.Bounds;
            var key = column.ImageGetter(((OLVListItem)e.Item).RowObject) as string;
            if (SmallImageList != null && key != null && SmallImageList.Images.ContainsKey(key))
            {
                e.Graphics.DrawImage(SmallImageList.Images[key], e.Bounds.X + 1, e.Bounds.Y + (e.Bounds.Height - SmallImageList.ImageSize.Height) / 2);
                textBounds.X += SmallImageList.ImageSize.Width + 2;
                textBounds.Width -= SmallImageList.ImageSize.Width + 2;
            }

            TextRenderer.DrawText(e.Graphics, e.SubItem.Text, Font, textBounds, highlight ? SystemColors.HighlightText : e.Item.ForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            base.OnDrawSubItem(e);
        }

        /// <summary>
        /// Orders rows by the column's values, compared as IComparable when they are, else as text.
        /// </summary>
        private class ColumnComparer : IComparer
        {
            public ColumnComparer(OLVColumn column, SortOrder order)
            {
                Column = column;
                Order = order;
            }

            public OLVColumn Column { get; private set; }

            public SortOrder Order { get; private set; }

            public int Compare(object x, object y)
            {
                var value1 = Column.GetValue(((OLVListItem)x).RowObject);
                var value2 = Column.GetValue(((OLVListItem)y).RowObject);
                int result;
                if (value1 == null || value2 == null)
                {
                    result = (value1 == null ? 0 : 1) - (value2 == null ? 0 : 1);
                }
                else if (value1 is IComparable && value1.GetType() == value2.GetType())
                {
                    result = ((IComparable)value1).CompareTo(value2);
                }
                else
                {
                    result = string.Compare(value1.ToString(), value2.ToString(), StringComparison.CurrentCulture);
                }

                return Order == SortOrder.Descending ? -result : result;
            }
        }
    }
}
