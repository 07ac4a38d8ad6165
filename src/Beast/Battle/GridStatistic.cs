/*
 * Counts removed cells per cell value in killCells, with Reset zeroing the counts but keeping each
 * value's key.
 */
using System.Collections.Generic;
using mg;

namespace Beast.Battle{
	public class GridStatistic{
		public readonly Dictionary<int,int> killCells = new Dictionary<int, int> ();

		public GridStatistic(){}

		public void Reset(){
			// Keys are copied to a list first so the values can be assigned without enumerating
			// the dictionary's own key collection.
			foreach (var cell in new List<int> (killCells.Keys)) {
				killCells [cell] = 0;
			}
		}

		public void CollectCell(List<MGCell> cells){
			cells.ForEach (CollectCell);
		}

		public void CollectCell(MGCell cell){
			if (killCells.ContainsKey (cell.value)) {
				killCells [cell.value]++;
			} else {
				killCells [cell.value] = 1;
			}
		}

	}
}
