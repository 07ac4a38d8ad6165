/*
 * Cell actions that take a trigger cell, or a list of cells, on an MGGrid and return the cells
 * they affect. Bomb collects a 3x3 square around the cell, TNT its whole row and column, and
 * Cannon every idle cell matching a chosen value plus the cannon itself. Each action's grid must
 * be assigned before Excute runs, because the filters read grid.logic and grid.IsIdle.
 */
using System.Collections.Generic;
using ralvoria.grid;

namespace mg
{
    public class BombActionID
    {
        public const int BOMB = 1;
        public const int TNT = 2;
        public const int CANNON = 3;
    }

    public abstract class MGCellActionBase : IMGCellAction
    {

        protected MGCellActionBase() {

        }

        public virtual int id { get; protected set; }

        public virtual MGGrid grid { get; set; }

        public abstract List<MGCell> Excute(List<MGCell> cells);

        public abstract List<MGCell> Excute(MGCell cell);

    }

    public class BombAction : MGCellActionBase {

        FindSquare<MGGrid, MGCell, int> finder;

        public BombAction() {
            this.id = BombActionID.BOMB;
        }


        public override MGGrid grid {
            get => base.grid;
            // Assigning grid builds a new FindSquare bound to that grid; until then finder is
            // null, so Excute needs grid set first.
            set {
                base.grid = value;
                this.finder = new FindSquare<MGGrid, MGCell, int>();
                this.finder.grid = this.grid;
            }
        }

        public override List<MGCell> Excute(List<MGCell> cells)
        {
            // Only the first cell is used; an empty list makes the indexer throw
            // ArgumentOutOfRangeException.
            return this.Excute(cells[0]);
        }

        public override List<MGCell> Excute(MGCell cell)
        {
            List<MGCell> ret = new List<MGCell>();
            IMGLogic logic = grid.logic;
            int value = cell.value;
            // Depth 2 scans the start cell plus one ring. For example, at (4,4) it covers rows 3–5
            // by cols 3–5, at most 9 cells, clipped at the grid edges. Only non-empty, non-nil,
            // idle cells are kept.
            this.finder.Find(cell.row, cell.col, 2, 9, ref ret, (x) => !logic.IsEmpty(x.value) && !logic.IsNil(x.value) && grid.IsIdle(x));
            return ret;
        }
    }

    public class TNTAction : MGCellActionBase {

        FindCross<MGGrid, MGCell, int> finder;
        public TNTAction()
        {
            this.id = BombActionID.TNT;
        }

        public override MGGrid grid {
            get => base.grid;
            set {
                base.grid = value;
                this.finder = new FindCross<MGGrid, MGCell, int>();
                this.finder.grid = this.grid;
            }
        }

        public override List<MGCell> Excute(List<MGCell> cells)
        {
            return this.Excute(cells[0]);
        }

        public override List<MGCell> Excute(MGCell cell)
        {
            List<MGCell> ret = new List<MGCell>();

            List<MGCell> rowCells = grid.RowItems(cell.row);
            List<MGCell> colCells = grid.ColItems(cell.col);
            

            // The row scan may include the origin, and the column scan skips it by cid, so the
            // origin appears at most once.
            ret.AddRange(rowCells.FindAll(x => !grid.logic.IsEmpty(x.value) && grid.IsIdle(x)));
            ret.AddRange(colCells.FindAll(x => x.cid != cell.cid && !grid.logic.IsEmpty(x.value) && grid.IsIdle(x)));

            return ret;
        }
    }

    public class CannonAction : MGCellActionBase
    {

        public CannonAction() {
            this.id = BombActionID.CANNON;
        }

        public override List<MGCell> Excute(List<MGCell> cells)
        {
            // Stays null, and is returned as null, when no cell's value maps through logic.actions
            // to the cannon id.
            List<MGCell> ret = null;
            MGCell cannon = null;

            foreach(var it in cells)
            {
                if(grid.logic.actions.ContainsKey(it.value) && grid.logic.actions[it.value] == id) {
                    cannon = it;
                    break;
                }
            }

            if (cannon != null) {
                IMGLogic logic = grid.logic;
                MGCell target = cells.Find(x => x != cannon);
                // The target is the first cell that is not the cannon by reference. Its value is
                // used only if logic.similar has it as a key; otherwise logic.Produce() picks the
                // value.
                int targetValue = target != null && logic.similar.ContainsKey(target.value) ? target.value : logic.Produce();
                ret = grid.FindAll((x) => (grid.IsIdle(x) && (x.value == targetValue || logic.Similar(x.value, targetValue))));
                ret.Add(cannon);
            }

            return ret;
        }

        public override List<MGCell> Excute(MGCell cell)
        {
            // Here the target value always comes from logic.Produce() and only exact matches
            // count; the result is null only when cell is null.
            List<MGCell> ret = null;
            MGCell cannon = cell;

            if (cannon != null)
            {
                IMGLogic logic = grid.logic;
               
                int targetValue = logic.Produce();
                ret = grid.FindAll((x) => (grid.IsIdle(x) && x.value == targetValue));
                ret.Add(cannon);
            }

            return ret;
        }

      
    }
}
