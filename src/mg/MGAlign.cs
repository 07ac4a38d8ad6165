/*
 * Wraps the inherited Align routine: Excute passes the cells with a predicate that picks cells the
 * grid has marked killed, and returns the list Align fills.
 */
using System.Collections.Generic;
using ralvoria.grid;
using Beast.DS;

namespace mg
{
    public class MGAlign : YAlignment<MGGrid, MGCell, int>, IMGAlign
    {
        IMGLogic logic;
        public MGAlign(MGGrid grid)
        {
            this.grid = grid;
            this.logic = grid.logic;
        }

        public List<MGCell> Excute(List<MGCell> cells)
        {
            List<MGCell> result = new List<MGCell>();
            Align(cells, ref result, x => grid.IsKill(x));
            return result;
        }
    }
}
