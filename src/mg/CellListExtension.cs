/*
 * Commits each cell's pending transform in place and returns the same list so calls can be
 * chained.
 */
using System.Collections.Generic;
using ralvoria.fsm;

namespace mg
{
    public static class CellListExtension {

        
        public static List<MGCell> ApplyTransfrom(this List<MGCell> cells) {
            cells.ForEach(x => x.Transfrom());
            return cells;
        }
    }
}
