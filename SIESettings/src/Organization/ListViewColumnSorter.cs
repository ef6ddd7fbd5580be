using System;
using System.Collections;
using System.Windows.Forms;

namespace Organization
{
    /// <summary>
    /// Orders list items by the text of column SortColumn, ignoring case, in Order (None keeps
    /// them as they are). A list whose first column is a count sets ColNumber, its number of
    /// columns, and that column then sorts as a number.
    /// </summary>
    public class ListViewColumnSorter : IComparer
    {
        public int SortColumn { get; set; }
        public SortOrder Order { get; set; }
        public int ColNumber { get; set; }

        public int Compare(object x, object y)
        {
            if (Order == SortOrder.None)
                return 0;
            string left = Text((ListViewItem)x), right = Text((ListViewItem)y);
            long leftCount, rightCount;
            int result = ColNumber > 0 && SortColumn == 0 && long.TryParse(left, out leftCount) && long.TryParse(right, out rightCount)
                ? leftCount.CompareTo(rightCount)
                : string.Compare(left, right, StringComparison.CurrentCultureIgnoreCase);
            return Order == SortOrder.Descending ? -result : result;
        }

        private string Text(ListViewItem item)
        {
            return SortColumn < item.SubItems.Count ? item.SubItems[SortColumn].Text : "";
        }
    }
}

namespace PRIDEVIO
{
    /// <summary>Sorts the device use and most active device lists.</summary>
    public class ListViewColumnSorterLastDevice : Organization.ListViewColumnSorter
    {
    }

    /// <summary>Sorts the last and most accessed file lists.</summary>
    public class ListViewColumnSorterLastFile : Organization.ListViewColumnSorter
    {
    }
}
