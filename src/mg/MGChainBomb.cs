/*
 * Looks up each bomb cell's action by its value and runs it on that cell alone, keeping only
 * non-empty results; the returned list may be empty but is never null.
 */
using System.Collections.Generic;
using Beast.DS;

namespace mg {
	public class MGChainBomb : IMGChainBomb {
		MGGrid grid;
		IMGLogic logic;

		public MGChainBomb (MGGrid grid) {
			this.grid = grid;
			this.logic = grid.logic;
		}

		public List<List<MGCell>> Excute (List<MGCell> bombs) {
			List<List<MGCell>> ret = new List<List<MGCell>> ();
			bombs.ForEach (x => {
				var action = grid.actions.Of (logic.actions[x.value]);
				if (action != null) {
					var result = action.Excute (x);
					if (result != null && result.Count > 0)
						ret.Add (result);
				}
			});
			return ret;
		}
	}
}
