/*
 * Gives every killed cell a random refill value from the logic, then resets its grid state to idle
 * and not killed, and returns those cells.
 */
using System.Collections.Generic;
using ralvoria.grid;

namespace mg
{
	public class MGProduce : IMGProduce
	{
		MGGrid grid;
		IMGLogic logic;
		public MGProduce (MGGrid grid) {
			this.grid = grid;
			this.logic = grid.logic;
		}

		public List<MGCell> Excute (List<MGCell> cells) {
			List<MGCell> produceCells = new List<MGCell> ();
			produceCells = grid.FindAll (x => grid.IsKill (x));
			produceCells.ForEach (x => {
				x.value = logic.Produce ();
			});
			grid.Produce (produceCells);
			return produceCells;
		}
	}
}
