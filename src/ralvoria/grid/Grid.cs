/*
 * Keeps cells in a [row, col] array while each cell also carries its own row and col, which Set
 * keeps in step with its slot. Behaviour classes hold a grid reference and act on it. Shuffler
 * swaps cells at random, YAlignment moves matching cells to higher rows within columns, and
 * FindCross, FindPie and FindSquare append matching cells to a caller's ret list.
 * SimpleGridExtenstion repeats these algorithms as extension methods on the grid itself. The
 * searches add to ret without clearing it, except Find2 when its result is too short.
 */
using System;
using System.Collections.Generic;

namespace ralvoria.grid
{
    public class Cell<TValue> : ICell<TValue>
    {
       
        public Cell() {
            
        }

        public virtual int cid { get; set; }

        public virtual int row { get; set; }

        public virtual int col { get; set; }

        public virtual TValue value { get; set; }
    }

    public class Grid<TCell, TValue> : IGrid<TCell, TValue> where TCell : ICell<TValue>
    {
        /// <summary>
        /// Running counter for cid numbers; only the values overload of Reset zeroes and advances
        /// it.
        /// </summary>
        int cid = 0;

        public Grid() {
            
        }

        /// <summary>
        /// Indexed [row, col]; the find behaviours read this array directly rather than going
        /// through Get.
        /// </summary>
        public TCell[,] __cells { get; protected set; }

        public int rows { get; protected set; }

        public int cols { get; protected set; }

        public virtual void Reset(int nrows, int ncols, TValue[,] values)
        {
            rows = nrows;
            cols = ncols;
            cid = 0;
            __cells = new TCell[nrows, ncols];

            for (int row = 0; row < nrows; row++)
            {
                for (int col = 0; col < ncols; col++)
                {
                    // Activator.CreateInstance needs TCell to have a public parameterless
                    // constructor. cids run in row-major order, so in a 3-column grid cell (1,2)
                    // gets 1*3+2 = 5. values must be at least nrows by ncols or indexing throws.
                    TCell cell = Activator.CreateInstance<TCell>();
                    cell.row = row;
                    cell.col = col;
                    cell.cid = cid++;
                    cell.value = values[row,col];
                    __cells[row,col] = cell;
                }
            }
        }

        /// <summary>
        /// Copies the cell references as given, without renumbering cid or setting each cell's row
        /// and col. FindPie and Align read cell coordinates, so cells whose row and col differ from
        /// their slot send those walks to other positions.
        /// </summary>
        public virtual void Reset(int nrows, int ncols, TCell[,] cells) {

            rows = nrows;
            cols = ncols;
            __cells = new TCell[nrows, ncols];

            for (int row = 0; row < nrows; row++)
            {
                for(int col = 0; col < ncols; col++)
                {
                    __cells[row,col] = cells[row,col];
                }
            }
        }

        /// <summary>
        /// Builds a new list of the row's cells in column order each call; row itself is not
        /// checked against rows.
        /// </summary>
        public List<TCell> RowItems(int row)
        {
            List<TCell> ret = new List<TCell>();
            
            for(int col = 0; col < this.cols; col++)
            {
                ret.Add(__cells[row, col]);
            }

            return ret;
        }

        /// <summary>
        /// Builds a new list of the column's cells in increasing row order; col is not checked
        /// against cols.
        /// </summary>
        public List<TCell> ColItems(int col)
        {
            List<TCell> ret = new List<TCell>();
            for (int row = 0; row < this.rows; row++)
            {
                ret.Add(__cells[row, col]);
            }

            return ret;
        }

        public bool InRange(int row, int col) => row >= 0 && row < this.rows && col >= 0 && col < this.cols;

        /// <summary>
        /// Writes the array slot and the cell's own coordinates together, keeping the rule that a
        /// cell's row and col name its slot; whatever was in that slot is simply overwritten.
        /// </summary>
        public void Set(int row, int col, TCell cell)
        {
            this.__cells[row, col] = cell;
            cell.row = row;
            cell.col = col;
        }

        public TCell Get(int row, int col)
        {
            // No bounds check here; call InRange first when coordinates may lie outside the grid.
            return this.__cells[row, col];
        }

        public virtual bool Swap(int row, int col, int row2, int col2)
        {

            // Both positions must be in range, otherwise nothing moves and false is returned;
            // swapping a slot with itself leaves it as it was.
            if (InRange(row, col) && InRange(row2, col2))
            {
                TCell cell = Get(row, col);
                TCell cell2 = Get(row2, col2);

                Set(row, col, cell2);
                Set(row2, col2, cell);

                return true;
            }

            return false;
        }

        public virtual bool Swap(TCell a, TCell b) {
            // Swaps by the cells' stored coordinates, so it relies on those matching their slots.
            int row = a.row;
            int col = a.col;
            int row2 = b.row;
            int col2 = b.col;
            return Swap(row, col, row2, col2);
        }

        public bool Contains(TCell cell)
        {
            for(int row = 0; row < rows; row++)
            {
                for(int col = 0; col < cols; col++)
                {
                    // Uses Equals, scanning in row-major order and stopping at the first hit.
                    if(__cells[row,col].Equals(cell)) {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool Contains(Predicate<TCell> pred)
        {
            for (int row = 0; row < rows; row++)
            {
                for (int col = 0; col < cols; col++)
                {
                    if (pred(__cells[row, col]))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public TCell Find(Predicate<TCell> pred) {
            for (int row = 0; row < rows; row++)
            {
                for (int col = 0; col < cols; col++)
                {
                    if (pred(__cells[row, col]))
                    {
                        // Returns the first match in row-major order; with no match the result is
                        // default(TCell), which is null for class cells.
                        return __cells[row, col];
                    }
                }
            }

            return default(TCell);
        }

        public List<TCell> FindAll(Predicate<TCell> pred)
        {
            // Matches are collected in row-major order.
            List<TCell> ret = new List<TCell>();
            for (int row = 0; row < rows; row++)
            {
                for (int col = 0; col < cols; col++)
                {
                    if (pred(__cells[row, col]))
                    {
                        ret.Add(__cells[row, col]);
                    }
                }
            }

            return ret;
        }

        public int Count(Predicate<TCell> pred)
        {
            // Scans every slot once, so the cost is rows times cols predicate calls.
            int ret = 0;
            for (int row = 0; row < rows; row++)
            {
                for (int col = 0; col < cols; col++)
                {
                    if (pred(__cells[row, col]))
                    {
                        ret++;
                    }
                }
            }

            return ret;
        }
    }

    /// <summary>
    /// Shared base for grid behaviours; grid must be assigned before any behaviour method runs,
    /// since each reads it straight away.
    /// </summary>
    public abstract class GridBebaviorBase<TGrid, TCell, TValue> : IGridBebavior<TGrid, TCell, TValue> where TGrid : IGrid<TCell, TValue> where TCell : ICell<TValue> {
        protected GridBebaviorBase() {
            
        }
        public TGrid grid { get; set;}
    }
}

namespace ralvoria.grid {

    /// <summary>
    /// 乱序
    /// </summary>
    public class Shuffler<TGrid, TCell, TValue> : GridBebaviorBase<TGrid, TCell, TValue>, IShuffle<TGrid, TCell, TValue>  where TGrid : IGrid<TCell, TValue> where TCell : ICell<TValue> {

        /// <summary>
        /// Each Shuffler instance keeps its own Random.
        /// </summary>
        Random rnd = new Random();
        public Shuffler() {
            
        }

        public void Shuffle() {
            
            // Visits every slot once and swaps it with a randomly drawn slot, possibly itself, so
            // an n by m grid gets n*m swaps.
            int n = grid.rows;
            int m = grid.cols;
            for (int row = 0; row < n; row++)
            {
                for(int col = 0; col < m; col++)
                {
                    int _row = rnd.Next(n);
                    int _col = rnd.Next(m);
                    grid.Swap(row, col, _row, _col);
                }
            }
        }
    }

    public class YAlignment<TGrid, TCell, TValue> : GridBebaviorBase<TGrid, TCell, TValue>,IAlignment<TGrid, TCell, TValue> where TGrid : IGrid<TCell, TValue> where TCell : ICell<TValue> {
        
        public YAlignment() {

        }

        public void Align<TList>(TList cells, ref TList ret, Predicate<TCell> pred = null) where TList : IList<TCell>
        {
            // Chooses starting cells, then sinks matching cells per column. The starts are one
            // cell per column taken from cells, or all of row 0 when Listf.IsEmpty(cells) holds.
            // In each column, cells from the start row down that pass pred (all of them when pred
            // is null) go to the last row, while the others move up and keep their order.
            List<TCell> list;
            int nrows = grid.rows;
            if (Listf.IsEmpty(cells))
            {
                list = grid.RowItems(0);
            }
            else {
                list = new List<TCell>();
                int len = cells.Count;
                foreach(TCell x in cells) {
                    // Keeps one cell per column, the one with the smallest row; for example, (3,1)
                    // then (1,1) leaves only (1,1).
                    TCell tmp = list.Find(cell => cell.col == x.col);
                    if (tmp != null)
                    {
                        if (x.row < tmp.row)
                        {
                            list.Remove(tmp);
                            list.Add(x);
                        }
                    }
                    else {
                        list.Add(x);
                    }
                }
            }
            
            foreach(TCell it in list)
            {
                int row = it.row;
                int col = it.col;
                int k = row;
                // Before anything moves, ret receives every cell from the start row to the last
                // row of the column, in their current positions.
                for (int row2 = k; row2 < nrows; row2++)
                {
                    ret.Add(grid.Get(row2, col));
                }
                // k stays on the same row while matched cells are rotated away; deltaCnt counts
                // rotations done at that k.
                int deltaCnt = 0;
                while (k < nrows)
                {
                    TCell cell = grid.Get(k, col);
                    // deltaCnt < nrows - k stops once every cell from k down has been rotated, so
                    // a run of matching cells cannot loop forever. Trace with nrows 4, column
                    // A,x,B,x, pred matching x, start row 0: k=0 skips A; at k=1 the x rotates to
                    // give A,B,x,x; B fails, so k=2; the x cells rotate until deltaCnt is 2; k=3
                    // rotates once; the result is A,B,x,x.
                    if (deltaCnt < nrows - k && (pred == null || pred(cell)))
                    {
                        for (int i = k + 1; i < nrows; i++)
                        {
                            TCell cell2 = grid.Get(i, col);
                            // Each cell below moves up one slot, then the matched cell takes the
                            // last row; Set rewrites the slot and the cell's coordinates together.
                            cell2.row--;
                            grid.Set(cell2.row, col, cell2);
                        }
                        cell.row = nrows - 1;
                        grid.Set(cell.row, col, cell);
                        deltaCnt++;
                    }
                    else
                    {
                        deltaCnt = 0;
                        k++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 所找到的 cell 存放到ret 引用集合中
    /// </summary>
    public class FindCross<TGrid, TCell, TValue> : GridBebaviorBase<TGrid, TCell, TValue>, IFindCross<TGrid, TCell, TValue> where TGrid : IGrid<TCell, TValue> where TCell : ICell<TValue> {
        public FindCross() {

        }

        /// <summary>
        /// Adds the start cell if it passes pred, then walks left, right, up and down from it; each
        /// walk stops at the first failing cell or at the edge. Nothing is added when the start is
        /// out of range or fails. ret order is start, left outward, right outward, up, down; with
        /// pred null the whole row and column are added, the start once.
        /// </summary>
        public void Find<TList>(int row, int col, ref TList ret, Predicate<TCell> pred = null) where TList : IList<TCell>
        {
            if (grid.InRange(row, col))
            {
                int nrows = grid.rows;
                int mcols = grid.cols;

                TCell[,] __cells = grid.__cells;
                if (pred == null || pred(__cells[row, col]))
                {
                    ret.Add(__cells[row, col]);
                    for (int col2 = col - 1; col2 >= 0; col2--)
                    {
                        if (pred == null || pred(__cells[row, col2]))
                        {
                            ret.Add(__cells[row, col2]);
                            continue;
                        }
                        break;
                    }
                    for (int col3 = col + 1; col3 < mcols; col3++)
                    {
                        if (pred == null || pred(__cells[row, col3]))
                        {
                            ret.Add(__cells[row, col3]);
                            continue;
                        }
                        break;
                    }
                    for (int row2 = row - 1; row2 >= 0; row2--)
                    {
                        if (pred == null || pred(__cells[row2, col]))
                        {
                            ret.Add(__cells[row2, col]);
                            continue;
                        }
                        break;
                    }
                    for (int row3 = row + 1; row3 < nrows; row3++)
                    {
                        if (pred == null || pred(__cells[row3, col]))
                        {
                            ret.Add(__cells[row3, col]);
                            continue;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Like Find, but a line counts only if it reaches len cells including the start.
        /// Horizontal and vertical neighbours are gathered apart, and each group is added only with
        /// at least len - 1 cells. For example, with len 3, one match left, one right and one
        /// above, the row of three is kept and the single vertical neighbour is dropped.
        /// </summary>
        public void Find2<TList>(int row, int col, int len, ref TList ret, Predicate<TCell> pred = null) where TList : IList<TCell>
        {
            if (grid.InRange(row, col))
            {
                int nrows = grid.rows;
                int mcols = grid.cols;

                TCell[,] __cells = grid.__cells;
                if (pred == null || pred(__cells[row, col]))
                {
                    ret.Add(__cells[row, col]);

                    List<TCell> cols = new List<TCell>();
                    for (int col2 = col - 1; col2 >= 0; col2--)
                    {
                        if (pred == null || pred(__cells[row, col2]))
                        {
                            cols.Add(__cells[row, col2]);
                            continue;
                        }
                        break;
                    }
                    for (int col3 = col + 1; col3 < mcols; col3++)
                    {
                        if (pred == null || pred(__cells[row, col3]))
                        {
                            cols.Add(__cells[row, col3]);
                            continue;
                        }
                        break;
                    }

                    if (cols.Count >= len - 1)
                    {
                        foreach (var it in cols)
                        {
                            ret.Add(it);
                        }
                    }

                    List<TCell> rows = new List<TCell>();
                    for (int row2 = row - 1; row2 >= 0; row2--)
                    {
                        if (pred == null || pred(__cells[row2, col]))
                        {
                            rows.Add(__cells[row2, col]);
                            continue;
                        }
                        break;
                    }
                    for (int row3 = row + 1; row3 < nrows; row3++)
                    {
                        if (pred == null || pred(__cells[row3, col]))
                        {
                            rows.Add(__cells[row3, col]);
                            continue;
                        }
                        break;
                    }

                    if (rows.Count >= len - 1)
                    {
                        foreach (var it in rows)
                        {
                            ret.Add(it);
                        }
                    }

                    // When ret, counting anything it held before the call, ends below len, all of
                    // it is cleared.
                    if (ret.Count < len)
                    {
                        ret.Clear();
                    }
                }
            }
        }
    }

    public class FindPie<TGrid, TCell, TValue> : GridBebaviorBase<TGrid, TCell, TValue>, IFindCross<TGrid, TCell, TValue> where TGrid : IGrid<TCell, TValue> where TCell : ICell<TValue> {
        public FindPie() {
        }
        /// <summary>
        /// Flood fill over the eight neighbours. ret doubles as a breadth-first queue, pointer
        /// marks the next cell to expand, and Contains keeps each cell once. pred has no default
        /// and is invoked directly, so it must be non-null. Because pointer starts at 0, cells
        /// already in ret are expanded too; with a List, each Contains is a linear scan.
        /// </summary>
        public void Find<TList>(int row, int col, ref TList ret, Predicate<TCell> pred) where TList : IList<TCell>
        {
            if (grid.InRange(row, col))
            {
                TCell[,] __cells = grid.__cells;
                int pointer = 0;
                if (pred(__cells[row, col]))
                {
                    if (!ret.Contains(__cells[row, col])) ret.Add(__cells[row, col]);
                    while (pointer < ret.Count)
                    {
                        TCell cell = ret[pointer++];
                        // k = 0 to 7 gives offsets (-1,-1), (-1,0), (-1,+1), (0,+1), (+1,+1),
                        // (+1,0), (+1,-1), (0,-1) as (row, col).
                        for (int k = 0; k < 8; k++)
                        {
                            // Neighbours are computed from the cell's stored row and col, so those
                            // must match its slot.
                            row = cell.row;
                            col = cell.col;
                            switch (k)
                            {
                                case 0:
                                    row--;
                                    col--;
                                    break;
                                case 1:
                                    row--;
                                    break;
                                case 2:
                                    row--;
                                    col++;
                                    break;
                                case 3:
                                    col++;
                                    break;
                                case 4:
                                    row++;
                                    col++;
                                    break;
                                case 5:
                                    row++;
                                    break;
                                case 6:
                                    row++;
                                    col--;
                                    break;
                                case 7:
                                    col--;
                                    break;
                            }

                            if (grid.InRange(row, col) && pred(__cells[row, col]) && !ret.Contains(__cells[row, col]))
                            {
                                ret.Add(__cells[row, col]);
                            }
                        }
                    }
                }
            }
        }
    }

    

    public class FindSquare<TGrid, TCell, TValue> : GridBebaviorBase<TGrid, TCell, TValue>, IFindSquare<TGrid, TCell, TValue> where TGrid : IGrid<TCell, TValue> where TCell : ICell<TValue> {
        public FindSquare() {

        }

        /// <summary>
        /// Scans square rings around the start for deepth rings. Ring 0 is the start itself; ring r
        /// is the border of the square 2r+1 cells wide. For example, start (4,4) with deepth 2 adds
        /// (4,4), then rows 3 and 5 across cols 3–5, then (4,3) and (4,5). count caps ret, with a
        /// negative count meaning no cap. The cap is tested only before each ring, so one ring can
        /// push ret past count, and ret's earlier contents count toward it.
        /// </summary>
        public void Find<TList>(int row, int col, int deepth, int count, ref TList ret, Predicate<TCell> pred = null) where TList : IList<TCell>
        {

            if (grid.InRange(row, col))
            {
                int nrows = grid.rows;
                int mcols = grid.cols;
                TCell[,] __cells = grid.__cells;
                int rowdown = row;
                int colsdown = col;
                int rowtop = row;
                int colstop = col;
                // Also ends once every edge of the ring lies outside the grid.
                for(int k = deepth; (colsdown >= 0 || rowdown >= 0 || rowtop < nrows || colstop < mcols) && (count < 0 || ret.Count < count) && k > 0; k--, rowdown--, colsdown--, rowtop++, colstop++)
                {
                    for(int tmprow = rowdown; tmprow <= rowtop; tmprow++)
                    {
                        if(tmprow >= 0 && tmprow < nrows) {
                            // The ring's top and bottom rows are scanned across their full width,
                            // clipped to the grid's columns; ring 0 lands here because its top and
                            // bottom row are the same.
                            if(tmprow == rowdown || tmprow == rowtop)
                            {
                                for(int tmpcol = Math.Max(colsdown, 0); tmpcol <= Math.Min(mcols - 1, colstop); tmpcol++)
                                {
                                    if (pred == null || pred(__cells[tmprow, tmpcol]))
                                    {
                                        ret.Add(__cells[tmprow, tmpcol]);
                                    }    
                                }
                            }else {
                                // Middle rows of the ring contribute only their two side columns,
                                // each skipped when that side is off the grid.
                                if(colsdown >= 0)
                                {
                                    if (pred == null || pred(__cells[tmprow, colsdown]))
                                    {
                                        ret.Add(__cells[tmprow, colsdown]);
                                    }
                                }
                                if(colstop < mcols) {

                                    if (pred == null || pred(__cells[tmprow, colstop]))
                                    {
                                        ret.Add(__cells[tmprow, colstop]);
                                    }
                                }
                            }
                        }
                    }
                }
            }   
        }
    }
}

namespace ralvoria.grid {

    /// <summary>
    /// SimpleGridExtenstion
    /// </summary>
    public static class SimpleGridExtenstion {

        /// <summary>
        /// 乱序
        /// </summary>
        public static void Shuffler<TGrid, TCell, TValue>(this TGrid grid) where TGrid : IGrid<TCell, TValue> where TCell : ICell<TValue> {
            // Same swap pass as Shuffler.Shuffle, but it draws from Beast.Rand.rand rather than a
            // per-instance Random. TValue appears only in constraints, so C# cannot infer it and
            // callers must give every type argument.
            int n = grid.rows;
            int m = grid.cols;

            for(int row = 0; row < n; row++)
            {
                for(int col = 0; col < m; col++)
                {
                    int _row = Beast.Rand.rand.Next(n);
                    int _col = Beast.Rand.rand.Next(m);
                    grid.Swap(row, col, _row, _col);
                }
            }

        }


        public static void YAlignment<TGrid, TList, TCell, TValue>(this TGrid grid, TList cells, ref TList ret, Predicate<TCell> pred = null) where TGrid: IGrid<TCell, TValue> where TList : IList<TCell> where TCell : ICell<TValue>{

            // Same algorithm as YAlignment.Align, applied to the grid passed in; cells and ret
            // share the list type TList.
            List<TCell> list;
            int nrows = grid.rows;
            if (Listf.IsEmpty(cells))
            {
                list = grid.RowItems(0);
            }
            else
            {
                list = new List<TCell>();
                int len = cells.Count;
                foreach (TCell x in cells)
                {
                    // One starting cell per column survives, the one with the lowest row.
                    TCell tmp = list.Find(cell => cell.col == x.col);
                    if (tmp != null)
                    {
                        if (x.row < tmp.row)
                        {
                            list.Remove(tmp);
                            list.Add(x);
                        }
                    }
                    else
                    {
                        list.Add(x);
                    }
                }
            }

            foreach (TCell it in list)
            {
                int row = it.row;
                int col = it.col;
                int k = row;
                for (int row2 = k; row2 < nrows; row2++)
                {
                    // ret gets the column's cells from the start row down before any of them move.
                    ret.Add(grid.Get(row2, col));
                }
                int deltaCnt = 0;
                while (k < nrows)
                {
                    TCell cell = grid.Get(k, col);
                    // This guard stops rotation after nrows - k moves at one k, which ends runs
                    // where every remaining cell matches.
                    if (deltaCnt < nrows - k && (pred == null || pred(cell)))
                    {
                        for (int i = k + 1; i < nrows; i++)
                        {
                            TCell cell2 = grid.Get(i, col);
                            cell2.row--;
                            grid.Set(cell2.row, col, cell2);
                        }
                        cell.row = nrows - 1;
                        grid.Set(cell.row, col, cell);
                        deltaCnt++;
                    }
                    else
                    {
                        deltaCnt = 0;
                        k++;
                    }
                }
            }
        }



        public static void FindCross<TGrid, TList, TCell, TValue>(this TGrid grid, int row, int col, ref TList ret, Predicate<TCell> pred = null) where TGrid : IGrid<TCell, TValue> where TList : IList<TCell> where TCell : ICell<TValue> {
            // Same search as FindCross.Find: the start cell, then runs left, right, up and down
            // that stop at the first cell failing pred.
            if (grid.InRange(row, col))
            {
                int nrows = grid.rows;
                int mcols = grid.cols;

                TCell[,] __cells = grid.__cells;
                if (pred == null || pred(__cells[row, col]))
                {
                    ret.Add(__cells[row, col]);
                    for (int col2 = col - 1; col2 >= 0; col2--)
                    {
                        if (pred == null || pred(__cells[row, col2]))
                        {
                            ret.Add(__cells[row, col2]);
                            continue;
                        }
                        break;
                    }
                    for (int col3 = col + 1; col3 < mcols; col3++)
                    {
                        if (pred == null || pred(__cells[row, col3]))
                        {
                            ret.Add(__cells[row, col3]);
                            continue;
                        }
                        break;
                    }
                    for (int row2 = row - 1; row2 >= 0; row2--)
                    {
                        if (pred == null || pred(__cells[row2, col]))
                        {
                            ret.Add(__cells[row2, col]);
                            continue;
                        }
                        break;
                    }
                    for (int row3 = row + 1; row3 < nrows; row3++)
                    {
                        if (pred == null || pred(__cells[row3, col]))
                        {
                            ret.Add(__cells[row3, col]);
                            continue;
                        }
                        break;
                    }
                }
            }
        }

        public static void FindPie<TGrid, TList, TCell, TValue>(this TGrid grid, int row, int col, ref TList ret, Predicate<TCell> pred) where TGrid : IGrid<TCell, TValue> where TList : IList<TCell> where TCell : ICell<TValue> {

            // Same eight-neighbour flood fill as FindPie.Find, using ret as the queue; pred is
            // required and must be non-null.
            if (grid.InRange(row, col))
            {
                TCell[,] __cells = grid.__cells;
                int pointer = 0;
                if (pred(__cells[row, col]))
                {
                    // The start is added only if absent, so repeated calls on one ret do not
                    // duplicate it.
                    if (!ret.Contains(__cells[row, col])) ret.Add(__cells[row, col]);
                    while (pointer < ret.Count)
                    {
                        TCell cell = ret[pointer++];
                        for (int k = 0; k < 8; k++)
                        {
                            row = cell.row;
                            col = cell.col;
                            switch (k)
                            {
                                case 0:
                                    row--;
                                    col--;
                                    break;
                                case 1:
                                    row--;
                                    break;
                                case 2:
                                    row--;
                                    col++;
                                    break;
                                case 3:
                                    col++;
                                    break;
                                case 4:
                                    row++;
                                    col++;
                                    break;
                                case 5:
                                    row++;
                                    break;
                                case 6:
                                    row++;
                                    col--;
                                    break;
                                case 7:
                                    col--;
                                    break;
                            }

                            // Cells already in ret are skipped, which ends the fill once no new
                            // matching neighbour remains.
                            if (grid.InRange(row, col) && pred(__cells[row, col]) && !ret.Contains(__cells[row, col]))
                            {
                                ret.Add(__cells[row, col]);
                            }
                        }
                    }
                }
            }
        }

        public static void FindSquare<TGrid, TList, TCell, TValue>(this TGrid grid, int row, int col,int deepth,int count,ref TList ret, Predicate<TCell> pred = null) where TGrid : IGrid<TCell, TValue> where TList : IList<TCell> where TCell : ICell<TValue> {


            // Same ring scan as FindSquare.Find; for example, deepth 1 returns only the start cell
            // when it passes pred.
            if (grid.InRange(row, col))
            {
                int nrows = grid.rows;
                int mcols = grid.cols;
                TCell[,] __cells = grid.__cells;
                int rowdown = row;
                int colsdown = col;
                int rowtop = row;
                int colstop = col;
                // count is checked only between rings, and ret's existing entries count toward it.
                for (int k = deepth; (colsdown >= 0 || rowdown >= 0 || rowtop < nrows || colstop < mcols) && (count < 0 || ret.Count < count) && k > 0; k--, rowdown--, colsdown--, rowtop++, colstop++)
                {
                    for (int tmprow = rowdown; tmprow <= rowtop; tmprow++)
                    {
                        if (tmprow >= 0 && tmprow < nrows)
                        {
                            if (tmprow == rowdown || tmprow == rowtop)
                            {
                                for (int tmpcol = Math.Max(colsdown, 0); tmpcol <= Math.Min(mcols - 1, colstop); tmpcol++)
                                {
                                    if (pred == null || pred(__cells[tmprow, tmpcol]))
                                    {
                                        ret.Add(__cells[tmprow, tmpcol]);
                                    }
                                }
                            }
                            else
                            {
                                // Side columns of middle rows are read only when they lie inside
                                // the grid.
                                if (colsdown >= 0)
                                {
                                    if (pred == null || pred(__cells[tmprow, colsdown]))
                                    {
                                        ret.Add(__cells[tmprow, colsdown]);
                                    }
                                }
                                if (colstop < mcols)
                                {

                                    if (pred == null || pred(__cells[tmprow, colstop]))
                                    {
                                        ret.Add(__cells[tmprow, colstop]);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
