/*
 * Turns the first cell of each matched group into a piece chosen by group size, and writes the new
 * value into both value and transfrom; groups that yield nil are skipped, and a batch with no
 * result returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ralvoria.grid;

namespace mg
{
	public class MGCombine : IMGCombine
	{
		MGGrid grid;
		IMGLogic logic;
		public MGCombine (MGGrid grid) {
			this.grid = grid;
			logic = grid.logic;
		}

		public MGCell Excute (List<MGCell> cells) {
			if (Listf.IsEmpty (cells)) return null;
			var cell = cells[0];
			var count = cells.Count;
			int transfrom = logic.nil;
			if (logic.Combinable (cell.value)) {
				var seq = logic.combine[cell.value];
				// The group size is clamped to the last index; with MGLogic's seven-entry tables,
				// a group of 3 reads nil at index 3, a group of 4 reads index 4, and a group of 9
				// clamps to index 6.
				var idx = Math.Min (count, seq.Length - 1);
				transfrom = seq[idx];
			}
			if (transfrom != logic.nil) {
				cell.value = transfrom;
				cell.transfrom = transfrom;
				return cell;
			}
			return null;
		}

		public List<MGCell> Excute (List<List<MGCell>> cells2) {
			List<MGCell> result = new List<MGCell> ();
			foreach (var cells in cells2) {
				var combineCell = Excute (cells);
				if (combineCell != null)
					result.Add (combineCell);
			}
			return result.Count > 0 ? result : null;
		}

	}
}
