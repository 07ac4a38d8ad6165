/*
 * Extension methods that treat three shapes of grid alike: List<List<T>>, jagged T[][] and
 * rectangular T[,]. Each operation has one overload per shape. They convert between shapes, test
 * and search elements in row-major order or its reverse, report size and range, walk cells with a
 * callback, and gather a row, a column or a cross of cells. The T[,] overloads take their bounds
 * from GetLength. The list and jagged overloads either read each row's own length or use the width
 * of row 0 for every row, as noted on each method; the latter expect rows of equal length. No
 * method checks for null input, and Get, Set and the row and column readers leave index checks to
 * the underlying indexer.
 */
using System;
using System.Collections.Generic;

namespace Beast.DS
{
	/// <summary>
	/// Every member is static and works only on the grid and the arguments passed in, so there is
	/// no shared state between calls.
	/// </summary>
	public static class List2f
	{
        #region CONVERT: T[,] to T[][], List<List<T>>
        /// <summary>
        /// Copies the array into new nested lists, one List&lt;T&gt; per dimension-0 index with
        /// items in column order. Only the containers are new; reference-type elements are shared
        /// with the array. A 0-by-n array gives an empty outer list, and an n-by-0 array gives n
        /// empty rows.
        /// </summary>
        public static List<List<T>> ToList2<T>(this T[,] lst2)
        {
            var list = new List<List<T>>();
            var nrows = lst2.GetLength(0);
            var ncols = lst2.GetLength(1);
            for(int i=0; i<nrows; ++i)
            {
                var row = new List<T>();
                for(int j=0; j<ncols; ++j)
                {
                    row.Add(lst2[i, j]);
                }
                list.Add(row);
            }
            return list;
        }

        /// <summary>
        /// Every row is read to the width of row 0, so a longer row is cut to that width and a
        /// shorter row throws IndexOutOfRangeException. An empty outer array throws on lst2[0].
        /// Example: {{1,2,3},{4,5,6}} gives two lists of three items each.
        /// </summary>
        public static List<List<T>> ToList2<T>(this T[][] lst2)
        {
            var list = new List<List<T>>();
            var nrows = lst2.Length;
            var ncols = lst2[0].Length;
            for (int i = 0; i < nrows; ++i)
            {
                var row = new List<T>();
                for (int j = 0; j < ncols; ++j)
                {
                    row.Add(lst2[i][j]);
                }
                list.Add(row);
            }
            return list;
        }
        #endregion

        #region CONVERT: List<List<T>> and T[][] to T[,]
        /// <summary>
        /// The array is sized from Count and from row 0's Count, so the list needs at least one row
        /// and every row at least as long as row 0. Extra items in longer rows are dropped.
        /// Example: two rows of three items become a [2,3] array.
        /// </summary>
        public static T[,] ToArray2<T>(this List<List<T>> lst2)
        {
            var nrows = lst2.Count;
            var ncols = lst2[0].Count;
            var arr = new T[nrows, ncols];
            for(int row=0; row<nrows; ++row)
            {
                for (int col = 0; col < ncols; ++col)
                {
                    arr[row, col] = lst2[row][col];
                }
            }
            return arr;
        }

        /// <summary>
        /// Uses the same width rule as the list overload, with row 0 fixing the column count.
        /// </summary>
        public static T[,] ToArray2<T>(this T[][] lst2)
        {
            var nrows = lst2.Length;
            var ncols = lst2[0].Length;
            var arr = new T[nrows, ncols];
            for (int row = 0; row < nrows; ++row)
            {
                for (int col = 0; col < ncols; ++col)
                {
                    arr[row, col] = lst2[row][col];
                }
            }
            return arr;
        }
        #endregion

        #region CONTAINS T item
        /// <summary>
        /// Compares with the static object.Equals, so a null item matches a null element, and value
        /// types are boxed for each test. The scan stops at the first match, and an empty grid
        /// gives false.
        /// </summary>
        public static bool Contains2<T>(this List<List<T>> lst2, T item)
        {
            foreach(var row in lst2)
            {
                foreach(var t in row)
                {
                    if (Equals(t, item))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Each row is walked to its own length, so ragged rows are searched to their ends.
        /// </summary>
        public static bool Contains2<T>(this T[][] lst2, T item)
        {
            foreach (var row in lst2)
            {
                foreach (var t in row)
                {
                    if (Equals(t, item))
                        return true;
                }
            }
            return false;
        }

        public static bool Contains2<T>(this T[,] lst2, T item)
        {
            var nrows = lst2.GetLength(0);
            var ncols = lst2.GetLength(1);
            for(int row=0; row<nrows; ++row)
            {
                for(int col=0; col<ncols; ++col)
                {
                    if (Equals(lst2[row, col], item))
                        return true;
                }
            }
            return false;
        }
        #endregion

        #region ANY-Verification
        /// <summary>
        /// Stops at the first element the predicate accepts, so later elements are never passed to
        /// it. An empty grid, or one whose rows are all empty, gives false. Each row's length is
        /// read separately, so ragged lists are handled.
        /// </summary>
        public static bool Any<T>(this List<List<T>> lst2, Predicate<T> pred)
        {
            for(int i=0; i<lst2.Count; ++i)
            {
                for(int j=0; j<lst2[i].Count; ++j)
                {
                    if (pred(lst2[i][j]))
                        return true;
                }
            }

            return false;
        }

        public static bool Any<T>(this T[][] lst2, Predicate<T> pred)
        {
            for (int i = 0; i < lst2.Length; ++i)
            {
                for (int j = 0; j < lst2[i].Length; ++j)
                {
                    if (pred(lst2[i][j]))
                        return true;
                }
            }

            return false;
        }

        public static bool Any<T>(this T[,] lst2, Predicate<T> pred)
        {
            var nrows = lst2.GetLength(0);
            var ncols = lst2.GetLength(1);
            for (int row = 0; row < nrows; ++row)
            {
                for (int col = 0; col < ncols; ++col)
                {
                    if (pred(lst2[row, col]))
                        return true;
                }
            }

            return false;
        }
        #endregion

        #region ALL
        /// <summary>
        /// The mirror of Any: it stops at the first rejected element. An empty grid gives true,
        /// because no element fails.
        /// </summary>
        public static bool All<T>(this List<List<T>> lst2, Predicate<T> pred)
        {
            for (int i = 0; i < lst2.Count; ++i)
            {
                for (int j = 0; j < lst2[i].Count; ++j)
                {
                    if (!pred(lst2[i][j]))
                        return false;
                }
            }

            return true;
        }

        public static bool All<T>(this T[][] lst2, Predicate<T> pred)
        {
            for (int i = 0; i < lst2.Length; ++i)
            {
                for (int j = 0; j < lst2[i].Length; ++j)
                {
                    if (!pred(lst2[i][j]))
                        return false;
                }
            }
            return true;
        }

        public static bool All<T>(this T[,] lst2, Predicate<T> pred)
        {
            var nrows = lst2.GetLength(0);
            var ncols = lst2.GetLength(1);
            for (int row = 0; row < nrows; ++row)
            {
                for (int col = 0; col < ncols; ++col)
                {
                    if (!pred(lst2[row, col]))
                        return false;
                }
            }
            return true;
        }
        #endregion

        #region Properties: NRows, NCols, IsValid
        /// <summary>
        /// Valid means at least one row and a non-empty row 0. Later rows are not inspected, so
        /// [[1],[]] counts as valid.
        /// </summary>
        public static bool IsValid<T>(this List<List<T>> lst2)
        {
            var size = GetSize(lst2);
            return (size.r > 0 && size.c > 0);
        }

        public static bool IsValid<T>(this T[][] lst2)
        {
            var size = GetSize(lst2);
            return (size.r > 0 && size.c > 0);
        }

        public static bool IsValid<T>(this T[,] lst2)
        {
            var size = GetSize(lst2);
            return (size.r > 0 && size.c > 0);
        }

        public static int NRows<T>(this List<List<T>> lst2)
        {
            return lst2.Count;
        }

        public static int NRows<T>(this T[][] lst2)
        {
            return lst2.Length;
        }

        public static int NRows<T>(this T[,] lst2)
        {
            return lst2.GetLength(0);
        }

        /// <summary>
        /// Reads row 0, so an empty list throws ArgumentOutOfRangeException instead of returning 0;
        /// GetSize returns 0 columns in that case.
        /// </summary>
        public static int NCols<T>(this List<List<T>> lst2)
        {
            return lst2[0].Count;
        }

        /// <summary>
        /// An empty jagged array throws IndexOutOfRangeException on lst2[0].
        /// </summary>
        public static int NCols<T>(this T[][] lst2)
        {
            return lst2[0].Length;
        }

        public static int NCols<T>(this T[,] lst2)
        {
            return lst2.GetLength(1);
        }
        #endregion

        #region Get-Value: These functions do not check the range
        public static T Get<T>(this List<List<T>> lst2, int row, int col)
        {
            return lst2[row][col];
        }

        public static T Get<T>(this T[][] lst2, int row, int col)
        {
            return lst2[row][col];
        }

        public static T Get<T>(this T[,] lst2, int row, int col)
        {
            return lst2[row, col];
        }
        #endregion

        #region Set-Value: These functions do not check the range
        /// <summary>
        /// Returns the stored value so that a write can sit inside an expression, e.g. total +=
        /// grid.Set(r, c, 5).
        /// </summary>
        public static T Set<T>(this List<List<T>> lst2, int row, int col, T value)
        {
            lst2[row][col] = value;
            return value;
        }

        public static T Set<T>(this T[][] lst2, int row, int col, T value)
        {
            lst2[row][col] = value;
            return value;
        }

        public static T Set<T>(this T[,] lst2, int row, int col, T value)
        {
            lst2[row, col] = value;
            return value;
        }
        #endregion

        #region Size and Range
        /// <summary>
        /// Sets r to the row count and c to row 0's width. With no rows it gives 0 columns instead
        /// of throwing as NCols does.
        /// </summary>
        public static V2 GetSize<T>(this List<List<T>> lst2)
        {
            var nrows = lst2.Count;
            var ncols = (nrows > 0) ? lst2[0].Count : 0;

            return new V2 { r = nrows, c = ncols };
        }

        public static V2 GetSize<T>(this T[][] lst2)
        {
            var nrows = lst2.Length;
            var ncols = (nrows > 0) ? lst2[0].Length : 0;

            return new V2 { r = nrows, c = ncols };
        }

        public static V2 GetSize<T>(this T[,] lst2)
        {
            var nrows = lst2.GetLength(0);
            var ncols = lst2.GetLength(1);

            return new V2 { r = nrows, c = ncols };
        }

        /// <summary>
        /// Negatives are rejected first. The upper limits come from GetSize, so columns are checked
        /// against row 0's width only. Example: for a 3-row grid whose row 0 holds 4 items, (2,3)
        /// is true while (3,0) and (0,4) are false. On a ragged grid, a true result does not
        /// promise that lst2[row] has that column.
        /// </summary>
        public static bool InRange<T>(this List<List<T>> lst2, int row, int col)
        {
            if (row < 0 || col < 0)
                return false;

            var size = GetSize(lst2);
            return (size.r > row && size.c > col);
        }

        public static bool InRange<T>(this T[][] lst2, int row, int col)
        {
            if (row < 0 || col < 0)
                return false;

            var size = GetSize(lst2);
            return (size.r > row && size.c > col);
        }

        public static bool InRange<T>(this T[,] lst2, int row, int col)
        {
            if (row < 0 || col < 0)
                return false;

            var size = GetSize(lst2);
            return (size.r > row && size.c > col);
        }
        #endregion

        #region Find index of list
        /// <summary>
        /// Scans rows top to bottom and each row left to right. It returns the first match with r
        /// as the row and c as the column, or r = c = -1 when nothing matches. Example: in
        /// [[1,2],[3,2]], item 2 is found at (0,1).
        /// </summary>
        public static V2 PositionOf<T>(this List<List<T>> lst2, T item)
        {
            var pos = new V2 { r = -1, c = -1 };
            for (int row = 0; row < lst2.Count; ++row)
            {
                for (int col = 0; col < lst2[row].Count; ++col)
                {
                    if (Equals(lst2[row][col], item))
                    {
                        pos.r = row;
                        pos.c = col;
                        return pos;
                    }
                }
            }

            return pos;
        }

        public static V2 PositionOf<T>(this T[][] lst2, T item)
        {
            var pos = new V2 { r = -1, c = -1 };
            for (int row = 0; row < lst2.Length; ++row)
            {
                for (int col = 0; col < lst2[row].Length; ++col)
                {
                    if (Equals(lst2[row][col], item))
                    {
                        pos.r = row;
                        pos.c = col;
                        return pos;
                    }
                }
            }

            return pos;
        }

        public static V2 PositionOf<T>(this T[,] lst2, T item)
        {
            var pos = new V2 { r = -1, c = -1 };
            int nrows = lst2.GetLength(0), ncols = lst2.GetLength(1);
            for (int row = 0; row < nrows; ++row)
            {
                for (int col = 0; col < ncols; ++col)
                {
                    if (Equals(lst2[row, col], item))
                    {
                        pos.r = row;
                        pos.c = col;
                        return pos;
                    }
                }
            }

            return pos;
        }
        #endregion

        #region Find last position index of list
        /// <summary>
        /// Scans backwards from the last row's last cell, so the result is the match that comes
        /// latest in row-major order. For [[1,2],[3,2]], item 2 gives (1,1). A miss gives r = c =
        /// -1.
        /// </summary>
        public static V2 LastPositionOf<T>(this List<List<T>> lst2, T item)
        {
            var pos = new V2 { r = -1, c = -1 };
            for (int row = lst2.Count - 1; row >= 0; --row)
            {
                for (int col = lst2[row].Count - 1; col >= 0; --col)
                {
                    if (Equals(lst2[row][col], item))
                    {
                        pos.r = row;
                        pos.c = col;
                        return pos;
                    }
                }
            }

            return pos;
        }

        public static V2 LastPositionOf<T>(this T[][] lst2, T item)
        {
            var pos = new V2 { r = -1, c = -1 };
            for (int row = lst2.Length - 1; row >= 0; --row)
            {
                for (int col = lst2[row].Length - 1; col >= 0; --col)
                {
                    if (Equals(lst2[row][col], item))
                    {
                        pos.r = row;
                        pos.c = col;
                        return pos;
                    }
                }
            }

            return pos;
        }

        public static V2 LastPositionOf<T>(this T[,] lst2, T item)
        {
            var pos = new V2 { r = -1, c = -1 };
            int nrows = lst2.GetLength(0), ncols = lst2.GetLength(1);
            for (int row = nrows - 1; row >= 0; --row)
            {
                for (int col = ncols - 1; col >= 0; --col)
                {
                    if (Equals(lst2[row, col], item))
                    {
                        pos.r = row;
                        pos.c = col;
                        return pos;
                    }
                }
            }

            return pos;
        }
        #endregion

        #region for/foreach: traverse an array 2D
		/// <summary>
		/// Calls action(row, col, value) for each cell and returns the same grid instance so that
		/// calls can be chained. The row count and each row's Count are read again on every pass,
		/// so an action that appends rows or items lengthens the walk. The value argument is only
		/// the element read at call time; to change the grid, the action must write through lst2.
		/// </summary>
		public static List<List<T>> ForL2<T>(this List<List<T>> lst2, Action<int, int, T> action)
		{
            // Vertical
			for(int row=0; row<lst2.Count; ++row)
			{
                // Horizontal
				for(int col=0; col<lst2[row].Count; ++col)
				{
                    // Traverse from Top-Left to Bottom-Right
					action(row, col, lst2[row][col]);
				}
			}
            return lst2;
		}

        public static T[][] ForL2<T>(this T[][] lst2, Action<int, int, T> action)
        {
            // Vertical
            for (int row = 0; row < lst2.Length; ++row)
            {
                // Horizontal
                for (int col = 0; col < lst2[row].Length; ++col)
                {
                    // Traverse from Top-Left to Bottom-Right
                    action(row, col, lst2[row][col]);
                }
            }
            return lst2;
        }

        /// <summary>
        /// Bounds are read once before the walk, unlike in the list overload.
        /// </summary>
        public static T[,] ForL2<T>(this T[,] lst2, Action<int, int, T> action)
        {
            var nrows = lst2.GetLength(0);
            var ncols = lst2.GetLength(1);

            // Vertical
            for (int row = 0; row < nrows; ++row)
            {
                // Horizontal
                for (int col = 0; col < ncols; ++col)
                {
                    // Traverse from Top-Left to Bottom-Right
                    action(row, col, lst2[row, col]);
                }
            }
            return lst2;
        }

        /// <summary>
        /// Takes the same callback as ForL2 but visits cells from the last row's last cell back to
        /// (0,0). The start row is read once, so rows appended during the walk are not visited.
        /// </summary>
        public static List<List<T>> ForR2<T>(this List<List<T>> lst2, Action<int, int, T> action)
        {
            // Vertical
            for (int row = lst2.Count - 1; row >= 0; --row)
            {
                // Horizontal
                for (int col = lst2[row].Count - 1; col >= 0; --col)
                {
                    // Traverse from Bottom-Right to Top-Left
                    action(row, col, lst2[row][col]);
                }
            }
            return lst2;
        }

        public static T[][] ForR2<T>(this T[][] lst2, Action<int, int, T> action)
        {
            // Vertical
            for (int row = lst2.Length - 1; row >= 0; --row)
            {
                // Horizontal
                for (int col = lst2[row].Length - 1; col >= 0; --col)
                {
                    // Traverse from Bottom-Right to Top-Left
                    action(row, col, lst2[row][col]);
                }
            }
            return lst2;
        }

        public static T[,] ForR2<T>(this T[,] lst2, Action<int, int, T> action)
        {
            var nrows = lst2.GetLength(0);
            var ncols = lst2.GetLength(1);

            // Vertical
            for (int row = nrows - 1; row >= 0; --row)
            {
                // Horizontal
                for (int col = ncols - 1; col >= 0; --col)
                {
                    // Traverse from Bottom-Right to Top-Left
					action(row, col, lst2[row, col]);
                }
            }
            return lst2;
        }

        /// <summary>
        /// Passes only the value, in row-major order; ForL2 is the variant that also gives the
        /// position.
        /// </summary>
        public static List<List<T>> ForEachL2<T>(this List<List<T>> lst2, Action<T> action)
        {
            // Vertical
            for (int row = 0; row < lst2.Count; ++row)
            {
                // Horizontal
                for (int col = 0; col < lst2[row].Count; ++col)
                {
                    // Traverse from Top-Left to Bottom-Right
                    action(lst2[row][col]);
                }
            }
            return lst2;
        }

        public static T[][] ForEachL2<T>(this T[][] lst2, Action<T> action)
        {
            // Vertical
            for (int row = 0; row < lst2.Length; ++row)
            {
                // Horizontal
                for (int col = 0; col < lst2[row].Length; ++col)
                {
                    // Traverse from Top-Left to Bottom-Right
                    action(lst2[row][col]);
                }
            }
            return lst2;
        }

        public static T[,] ForEachL2<T>(this T[,] lst2, Action<T> action)
        {
			var nrows = lst2.GetLength(0);
			var ncols = lst2.GetLength(1);

            // Vertical
			for (int row = 0; row < nrows; ++row)
            {
                // Horizontal
				for (int col = 0; col < ncols; ++col)
                {
                    // Traverse from Top-Left to Bottom-Right
					action(lst2[row, col]);
                }
            }
            return lst2;
        }

        /// <summary>
        /// The list and jagged overloads take a (row, col, value) callback and visit cells exactly
        /// as ForR2 does. Only the T[,] overload takes a value-only Action&lt;T&gt;, so a caller
        /// switching grid shape must change the callback type.
        /// </summary>
        public static List<List<T>> ForEachR2<T>(this List<List<T>> lst2, Action<int, int, T> action)
        {
            // Vertical
            for (int row = lst2.Count - 1; row >= 0; --row)
            {
                // Horizontal
                for (int col = lst2[row].Count - 1; col >= 0; --col)
                {
                    // Traverse from Bottom-Right to Top-Left
                    action(row, col, lst2[row][col]);
                }
            }
            return lst2;
        }

        public static T[][] ForEachR2<T>(this T[][] lst2, Action<int, int, T> action)
        {
            // Vertical
            for (int row = lst2.Length - 1; row >= 0; --row)
            {
                // Horizontal
                for (int col = lst2[row].Length - 1; col >= 0; --col)
                {
                    // Traverse from Bottom-Right to Top-Left
                    action(row, col, lst2[row][col]);
                }
            }
            return lst2;
        }

        public static T[,] ForEachR2<T>(this T[,] lst2, Action<T> action)
        {
			var nrows = lst2.GetLength(0);
			var ncols = lst2.GetLength(1);

            // Vertical
			for (int row = nrows - 1; row >= 0; --row)
            {
                // Horizontal
				for (int col = ncols - 1; col >= 0; --col)
                {
                    // Traverse from Bottom-Right to Top-Left
					action(lst2[row, col]);
                }
            }
            return lst2;
        }
        #endregion

        #region Find-Item
        /// <summary>
        /// Returns the first accepted element in row-major order, or default(T) when no element is
        /// accepted. default(T) can also be a stored element (0 for int, null for a class), so Any
        /// is the way to tell a real miss apart.
        /// </summary>
        public static T Find2<T>(this List<List<T>> lst2, Predicate<T> pred)
        {
            foreach (var row in lst2)
            {
                foreach (var i in row)
                {
					if (pred(i))
						return i;
                }
            }
            return default(T);
        }

        public static T Find2<T>(this T[][] lst2, Predicate<T> pred)
        {
            foreach (var row in lst2)
            {
                foreach (var i in row)
                {
                    if (pred(i))
                        return i;
                }
            }
            return default(T);
        }

        public static T Find2<T>(this T[,] lst2, Predicate<T> pred)
        {
            var nrows = lst2.GetLength(0);
            var ncols = lst2.GetLength(1);
            for (int row = 0; row < nrows; ++row)
            {
                for (int col = 0; col < ncols; ++col)
                {
                    if (pred(lst2[row, col]))
                        return lst2[row, col];
                }
            }
            return default(T);
        }

        /// <summary>
        /// Searches rows from last to first, using List&lt;T&gt;.FindLastIndex within each row. The
        /// result is the last accepted element in row-major order, or default(T) when none is
        /// accepted.
        /// </summary>
        public static T FindLast2<T>(this List<List<T>> lst2, Predicate<T> pred)
        {
            var nrows = lst2.Count;
            for (int row = nrows - 1; row >= 0; --row)
            {
                var index = lst2[row].FindLastIndex(pred);
                if (index >= 0) return lst2[row][index];
            }
            return default(T);
        }

        public static T FindLast2<T>(this T[,] lst2, Predicate<T> pred)
        {
            var nrows = lst2.GetLength(0);
            var ncols = lst2.GetLength(1);
            for (int row = nrows - 1; row >= 0; --row)
            {
                for (int col = ncols - 1; col >= 0; --col)
                {
                    if (pred(lst2[row, col]))
                        return lst2[row, col];
                }
            }
            return default(T);
        }

        /// <summary>
        /// Unlike the jagged Find2, this takes every row's width from row 0, so each row must be at
        /// least that long.
        /// </summary>
        public static T FindLast2<T>(this T[][] lst2, Predicate<T> pred)
        {
            var nrows = lst2.Length;
            var ncols = lst2[0].Length;
            for (int row = nrows - 1; row >= 0; --row)
            {
                for (int col = ncols - 1; col >= 0; --col)
                {
                    if (pred(lst2[row][col]))
                        return lst2[row][col];
                }
            }
            return default(T);
        }
        #endregion

        #region Find-All
        /// <summary>
        /// Collects every accepted element into a new list in row-major order. When nothing
        /// matches, the result is an empty list, not null.
        /// </summary>
        public static List<T> FindAll2<T>(this List<List<T>> lst2, Predicate<T> pred)
        {
            var ret = new List<T>();
            foreach (var row in lst2)
            {
                foreach (var i in row)
                {
                    if (pred(i))
                        ret.Add(i);
                }
            }
            return ret;
        }

        public static List<T> FindAll2<T>(this T[][] lst2, Predicate<T> pred)
        {
            var ret = new List<T>();
            foreach (var row in lst2)
            {
                foreach (var i in row)
                {
                    if (pred(i))
                        ret.Add(i);
                }
            }
            return ret;
        }

        public static List<T> FindAll2<T>(this T[,] lst2, Predicate<T> pred)
        {
            var ret = new List<T>();
            var nrows = lst2.GetLength(0);
            var ncols = lst2.GetLength(1);
            for (int row = 0; row < nrows; ++row)
            {
                for (int col = 0; col < ncols; ++col)
                {
                    if (pred(lst2[row, col]))
                        ret.Add(lst2[row, col]);
                }
            }
            return ret;
        }

        #endregion

        #region Cross fields: get all fields in the same cross of the (row, col)
        /// <summary>
        /// Returns the stored row itself, not a copy, so edits made through the result change the
        /// grid.
        /// </summary>
        public static List<T> RowItems<T>(this List<List<T>> lst2, int row)
        {
            return lst2[row];
        }

        public static T[] RowItems<T>(this T[][] lst2, int row)
        {
            return lst2[row];
        }

        /// <summary>
        /// Copies dimension-0 index row into a new array; later edits to either the copy or the
        /// grid are not shared.
        /// </summary>
        public static T[] RowItems<T>(this T[,] lst2, int row)
        {
            var len = lst2.GetLength(1);
            var items = new T[len];
            for (int i = 0; i < len; ++i)
            {
                items[i] = lst2[row, i];
            }
            return items;
        }

        /// <summary>
        /// Builds a new list from lst2[i][col] for every row, so each row must have an item at col.
        /// </summary>
        public static List<T> ColItems<T>(this List<List<T>> lst2, int col)
        {
            var len = lst2.Count;
            var items = new List<T>();
            for (int i = 0; i < len; ++i)
            {
                items.Add(lst2[i][col]);
            }
            return items;
        }

        public static T[] ColItems<T>(this T[][] lst2, int col)
        {
            var len = lst2.Length;
            var items = new T[len];
            for (int i = 0; i < len; ++i)
            {
                items[i] = lst2[i][col];
            }
            return items;
        }

        public static T[] ColItems<T>(this T[,] lst2, int col)
        {
            var len = lst2.GetLength(0);
            var items = new T[len];
            for (int i = 0; i < len; ++i)
            {
                items[i] = lst2[i, col];
            }
            return items;
        }

        /// <summary>
        /// Gathers the cell and every cell that shares its row or column, nrows + ncols - 1 items
        /// in all. The order is: the cell itself, then leftwards to column 0, upwards to row 0,
        /// rightwards to the last column and downwards to the last row. Example: in a 3x4 grid at
        /// (1,2), the six items are (1,2), (1,1), (1,0), (0,2), (1,3), (2,2).
        /// </summary>
        public static List<T> CrossItems<T>(this List<List<T>> lst2, int row, int col)
        {
            var nrows = lst2.Count;
            var ncols = lst2[0].Count;
            // The centre cell lies in both its row and its column but is stored once, hence the
            // -1. The width comes from row 0.
            var len = nrows + ncols - 1;

            int count = 0;
            var items = new T[len];
			items[count++] = lst2[row][col];

            for (int j=col-1; j>=0; --j)
				items[count++] = lst2[row][j];

			for (int i=row-1; i>=0; --i)
				items[count++] = lst2[i][col];

            for (int j = col + 1; j < ncols; ++j)
                items[count++] = lst2[row][j];

            for (int i = row + 1; i < nrows; ++i)
                items[count++] = lst2[i][col];

            return new List<T>(items);
        }

        public static T[] CrossItems<T>(this T[][] lst2, int row, int col)
        {
            var nrows = lst2.Length;
            var ncols = lst2[0].Length;
            var len = nrows + ncols - 1;

            int count = 0;
            var items = new T[len];
			items[count++] = lst2[row][col];

            for (int j = col - 1; j >= 0; --j)
                items[count++] = lst2[row][j];

            for (int i = row - 1; i >= 0; --i)
				items[count++] = lst2[i][col];

            for (int j = col + 1; j < ncols; ++j)
                items[count++] = lst2[row][j];

            for (int i = row + 1; i < nrows; ++i)
                items[count++] = lst2[i][col];
			
            return items;
        }

        /// <summary>
        /// Uses the same order as the list overload. A row or col outside the array throws on the
        /// first read of lst2[row, col].
        /// </summary>
        public static T[] CrossItems<T>(this T[ , ] lst2, int row, int col)
        {
			var nrows = lst2.GetLength(0);
			var ncols = lst2.GetLength(1);
            var len = nrows + ncols - 1;

            int count = 0;
            var items = new T[len];
            items[count++] = lst2[row, col];

            for (int j = col - 1; j >= 0; --j)
                items[count++] = lst2[row, j];

            for (int i = row - 1; i >= 0; --i)
                items[count++] = lst2[i, col];

            for (int j = col + 1; j < ncols; ++j)
                items[count++] = lst2[row, j];

            for (int i = row + 1; i < nrows; ++i)
                items[count++] = lst2[i, col];

            return items;
        }
        #endregion
    }
}
