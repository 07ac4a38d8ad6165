/*
 * Contract to lock cells, pick cells by predicate, change cells with a callback, and unlock them.
 */
using System.Collections.Generic;
using System;
using mg;


namespace Beast.Battle {
	public interface ICellFlow {
		void LockCell(List<MGCell> cells);

		List<MGCell> GetCells(Predicate<MGCell> pred);

		void ChangeCell(List<MGCell> cells, Action callback);

		void UnlockCell(List<MGCell> cells);
	}
}
