using System;
using System.Collections.Generic;

namespace ralvoria.grid
{
    public interface ICell<TValue>
    {
        int cid { get; set; }
        int row { get; set; }
        int col { get; set; }
        TValue value { get; set; }
    }

    public interface IGrid<TCell, TValue> where TCell : ICell<TValue>
    {
        int rows { get; }
        int cols { get; }
        TCell[,] __cells { get; }
        void Reset(int nrows, int ncols, TValue[,] values);
        void Reset(int nrows, int ncols, TCell[,] cells);
        List<TCell> RowItems(int row);
        List<TCell> ColItems(int col);
        bool InRange(int row, int col);
        void Set(int row, int col, TCell cell);
        TCell Get(int row, int col);
        bool Swap(int row, int col, int row2, int col2);
        bool Swap(TCell a, TCell b);
        bool Contains(TCell cell);
        bool Contains(Predicate<TCell> pred);
        TCell Find(Predicate<TCell> pred);
        List<TCell> FindAll(Predicate<TCell> pred);
        int Count(Predicate<TCell> pred);
    }

    public interface IGridBebavior<TGrid, TCell, TValue> where TGrid : IGrid<TCell, TValue> where TCell : ICell<TValue>
    {
        TGrid grid { get; set; }
    }

    public interface IShuffle<TGrid, TCell, TValue> : IGridBebavior<TGrid, TCell, TValue> where TGrid : IGrid<TCell, TValue> where TCell : ICell<TValue>
    {
        void Shuffle();
    }

    public interface IAlignment<TGrid, TCell, TValue> : IGridBebavior<TGrid, TCell, TValue> where TGrid : IGrid<TCell, TValue> where TCell : ICell<TValue>
    {
        void Align<TList>(TList cells, ref TList ret, Predicate<TCell> pred = null) where TList : IList<TCell>;
    }

    public interface IFindCross<TGrid, TCell, TValue> : IGridBebavior<TGrid, TCell, TValue> where TGrid : IGrid<TCell, TValue> where TCell : ICell<TValue>
    {
        void Find<TList>(int row, int col, ref TList ret, Predicate<TCell> pred = null) where TList : IList<TCell>;
    }

    public interface IFindSquare<TGrid, TCell, TValue> : IGridBebavior<TGrid, TCell, TValue> where TGrid : IGrid<TCell, TValue> where TCell : ICell<TValue>
    {
        void Find<TList>(int row, int col, int deepth, int count, ref TList ret, Predicate<TCell> pred = null) where TList : IList<TCell>;
    }
}
