/*
 * Finds groups of idle, unkilled cells that match each starting cell's value. It uses the
 * inherited Find2 search with that value's required group size, then merges groups that share a
 * cell.
 */
using System.Collections.Generic;
using System.Linq;

using ralvoria.grid;
using Beast.DS;

namespace mg
{
	public class MGMatcher : FindCross<MGGrid, MGCell, int>, IMGMatcher
	{
		public MGMatcher (MGGrid grid) {
			this.grid = grid;
			this.logic = grid.logic;
		}
		protected IMGLogic logic;

		public virtual List<List<MGCell>> Excute (List<MGCell> cells) {
			List<List<MGCell>> result = new List<List<MGCell>> ();
			var found = new List<MGCell> ();
			foreach (var cell in cells) {
				// Skips busy cells and cells already inside a found group.
				if (grid.IsIdle (cell) && !result.Contains2 (cell)) {
					var n = logic.matchGroupSize.ContainsKey (cell.value) ?
						logic.matchGroupSize[cell.value] : -1;
					if (n > 0) {
						Find2 (cell.row, cell.col, n, ref found, (x) => !grid.IsKill (x) && grid.IsIdle (x) && logic.Match (cell.value, x.value));
						if (found.Count > 0) {
							result.Add (found);
							found.ForEach (x => x.transfrom = logic.empty);
							// A fresh list starts here, because result now holds the found one.
							found = new List<MGCell> ();
						} else
							found.Clear ();
					}
				}
			}
			for (int i = 0; i < result.Count; i++) {
				var head = result[i];
				// Each later group that overlaps the head is folded into it and then cleared, and
				// empty groups are removed below; {A,B,C} and {C,D,E} become {A,B,C,D,E}.
				for (int j = i + 1; j < result.Count; j++) {
					var current = result[j];
					if (current.Any (s => head.Contains (s))) {
						foreach (var s in current)
							if (!head.Contains (s))
								head.Add (s);
						current.Clear ();
					}
				}
			}
			for (int i = result.Count - 1; i >= 0; i--) {
				if (result[i].Count == 0)
					result.RemoveAt (i);
			}
			return result;
		}
	}
}
