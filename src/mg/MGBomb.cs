/*
 * Runs the cell action for each given cell whose value has an entry in the logic's action table,
 * and collects each non-empty result group; returns null when no group is produced.
 */
using System.Collections.Generic;
using Beast.DS;

namespace mg
{
	public class MGBomb : IMGBomb
	{
		MGGrid grid;
		IMGLogic logic;
		public MGBomb (MGGrid grid) {
			this.grid = grid;
			this.logic = grid.logic;
		}

		public List<List<MGCell>> Excute (List<MGCell> cells) {
			var bombs = cells.FindAll (x => logic.actions.ContainsKey (x.value));
			if (Listf.IsNotEmpty (bombs)) {
				var ret = new List<List<MGCell>> ();
				bombs.ForEach (x => {
					var action = grid.actions.Of (logic.actions[x.value]);
					if (action != null) {
						List<MGCell> cellList = new List<MGCell> () { x };
						// The action receives the bomb first, then the first other cell of the
						// input, if there is one.
						var y = cells.Find (t => t != x);
						if (y != null) cellList.Add (y);
						var result = action.Excute (cellList);
						if (Listf.IsNotEmpty (result))
							ret.Add (result);
					}
				});
				return ret.Count == 0 ? null : ret;
			}
			return null;
		}
	}
}
