/*
 * Extends the generic grid with per-cell state arrays indexed by cell id: a work counter, an idle
 * flag and a kill flag. Behaviours call Work before an animation and Complete after it, so a cell
 * turns idle only once every Work has been balanced. Kill marks cleared cells, and Produce resets
 * them when they are refilled. Reset rebuilds the arrays at rows*cols, so it must run before any
 * state query. Swaps are refused unless both cells are idle and not killed.
 */
using System.Collections.Generic;
using System.Linq;
using ralvoria.grid;

namespace mg
{
	public class MGGrid : Grid<MGCell, int>, IMGGrid
	{
		public MGGrid () : base () {
			this.actions = new List<IMGCellAction> ();
			this.helpers = new List<object> ();
		}
		/// <summary>
		/// Indexed by cell.cid, so cids must lie in 0 to rows*cols-1.
		/// </summary>
		protected bool[] idles;
		protected bool[] kills;
		protected int[] works;
		public List<object> helpers { get; protected set; }
		public IMGLogic logic { get; set; }
		public List<IMGCellAction> actions { get; protected set; }

		public bool IsWorking (MGCell cell) {
			return works[cell.cid] > 0;
		}

		public bool IsIdle (MGCell cell) {
			return idles[cell.cid] && !IsKill (cell);
		}

		public bool IsKill (MGCell cell) {
			return kills[cell.cid];
		}

		public bool HasKills () {
			foreach (var kill in kills)
				if (kill) return true;
			return false;
		}

		public bool HasWorks () {
			foreach (var work in works)
				if (work > 0) return true;
			return false;
		}

		public bool HasIdle () {
			foreach (var idle in idles)
				if (idle) return true;
			return false;
		}

		/// <summary>
		/// Work calls nest: two Work calls on one cell need two Complete calls before that cell is
		/// idle again.
		/// </summary>
		public void Work (IList<MGCell> cells) {
			foreach (var cell in cells) {
				var cid = cell.cid;
				works[cid]++;
				idles[cid] = false;
			}
		}

		public void Kill (IList<MGCell> cells) {
			foreach (var cell in cells) {
				var cid = cell.cid;
				kills[cid] = true;
			}
		}

		public void Complete (IList<MGCell> cells) {
			foreach (var cell in cells) {
				var cid = cell.cid;
				works[cid]--;
				// Clamps at zero so that an extra Complete cannot drive the counter negative.
				if (works[cid] <= 0) {
					works[cid] = 0;
					idles[cid] = true;
				}
			}
		}

		/// <summary>
		/// Refilled cells start fresh: no pending work, idle, and no longer killed.
		/// </summary>
		public void Produce (List<MGCell> cells) {
			foreach (var cell in cells) {
				var cid = cell.cid;
				works[cid] = 0;
				idles[cid] = true;
				kills[cid] = false;
			}
		}

		public override void Reset (int nrows, int ncols, int[,] values) {
			base.Reset (nrows, ncols, values);
			// Runs after the base reset, so rows and cols already hold the new size.
			RestStateData ();
		}

		public override void Reset (int nrows, int ncols, MGCell[,] cells) {
			base.Reset (nrows, ncols, cells);
			RestStateData ();
		}

		void RestStateData () {
			var size = rows * cols;
			works = new int[size];
			idles = new bool[size];
			kills = new bool[size];
			for (int i = 0; i < size; i++) {
				works[i] = 0;
				idles[i] = true;
				kills[i] = false;
			}
		}

		//------------------------------------------------------------------
		#region swap
		public override bool Swap (int row, int col, int row2, int col2) {
			if (InRange (row, col) && InRange (row2, col2)) {
				var from = Get (row, col);
				var to = Get (row2, col2);
				// Both values must also be in the logic's drag list; the cell-based overload below
				// skips that check.
				if (IsIdle (from) && IsIdle (to) &&
					!IsKill (from) && !IsKill (to) &&
					logic.drags.Contains (from.value) &&
					logic.drags.Contains (to.value))
					return base.Swap (row, col, row2, col2);
			}
			return false;
		}

		public override bool Swap (MGCell a, MGCell b) {
			if (!IsKill (a) && !IsKill (b) && IsIdle (a) && IsIdle (b))
					return base.Swap (a, b);
			else return false;
		}
		#endregion
		//------------------------------------------------------------------
		//------------------------------------------------------------------
		/// <summary>
		/// Erase cell at specified location
		/// </summary>
		public void Erase (int row, int col) {
			if (InRange (row, col)) {
				Get (row, col).value = logic.empty;
			}
		}

		/// <summary>
		/// Write value at specified location
		/// </summary>
		public void Write (int row, int col, int value) {
			if (InRange (row, col)) {
				Get (row, col).value = value;
			}
		}
	}
}
