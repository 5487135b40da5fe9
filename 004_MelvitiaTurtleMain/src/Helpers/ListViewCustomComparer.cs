/*
 * Supports sorting list views with typed comparers. Subclasses implement Compare for their item
 * type, and the base adapts it to the non-generic IComparer. ListViewSortItem keeps that comparer
 * together with the column header clicked last and the direction used last.
 */
using System.Collections;
using System.Diagnostics;
using System.Windows.Controls;
using System.ComponentModel;

namespace Melvitia.Turtle.Main.Helpers
{
	public abstract class ListViewCustomComparer<T> : IComparer, IListViewCustomComparer
		where T : class
	{
		private string sortBy = string.Empty;
		private ListSortDirection direction;

		public abstract int Compare(T x, T y);

		/// <summary>
		/// This class stores SortBy and SortDirection but never reads them itself.
		/// </summary>
		public string SortBy { get { return sortBy; } set { sortBy = value; } }

		public ListSortDirection SortDirection { get { return direction; } set { direction = value; } }

		#region IComparer Members

		public int Compare(object x, object y)
		{
			T tx = x as T;
			T ty = y as T;

			// An item that is null or not a T makes the pair compare as equal after a trace
			// message, rather than throwing.
			if (tx == null || ty == null)
			{
				Trace.Write("either x or y is null in compare(x,y)");
				return 0;
			}

			return Compare(tx, ty);
		}

		#endregion IComparer Members
	}

	public class ListViewSortItem
	{
		public ListViewSortItem(IListViewCustomComparer comparer, GridViewColumnHeader lastColumnHeaderClicked, ListSortDirection lastSortDirection)
		{
			Comparer = comparer;
			LastColumnHeaderClicked = lastColumnHeaderClicked;
			LastSortDirection = lastSortDirection;
		}

		public IListViewCustomComparer Comparer { get; private set; }

		public GridViewColumnHeader LastColumnHeaderClicked { get; set; }

		public ListSortDirection LastSortDirection { get; set; }
	}
}
