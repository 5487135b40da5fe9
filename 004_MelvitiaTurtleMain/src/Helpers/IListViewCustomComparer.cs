/*
 * Extends the non-generic IComparer with the sort key and direction that a list view sort uses.
 */
using System.Collections;
using System.ComponentModel;

namespace Melvitia.Turtle.Main.Helpers
{
    /// <summary>
    /// ListView sorting comparer.
    /// </summary>
    public interface IListViewCustomComparer : IComparer
    {
        string SortBy { get; set; }

        ListSortDirection SortDirection { get; set; }
    }
}
