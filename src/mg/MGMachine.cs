/*
 * Runs one move of the game as a state machine. Each behaviour passes control on through
 * fsm.MoveTo, usually from inside the actor's completion callback. Swap or Move leads to Match or
 * Combine, Combine leads to Kill, Kill leads to Align, and Produce returns to Match; Exit puts the
 * machine back into a shared pool. Every step brackets the actor's animation with grid.Work and
 * grid.Complete, so the affected cells cannot be swapped while it plays. The base Enter caches
 * grid, helpers, actor and fsm from the context, so subclasses call it first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ralvoria.fsm;
using Beast.DS;
using Beast.Utils;
using Beast.Parttern;
namespace mg
{
	public class MGMachine : Fsm<MGState, MGContext, object>
	{
		/// <summary>
		/// Every behaviour's Enter reads grid, actor and fsm from this context, so they must be set
		/// before the first transition.
		/// </summary>
		public MGMachine () {
			context = new MGContext ();
			Add (new ExitBehaviour ());
			Add (new MoveBehaviour ());
			Add (new MatchBehaviour ());
			Add (new SwapBehaviour ());
			Add (new KillBehaviour ());
			Add (new CombineBehaviour ());
			Add (new AlignBehaviour ());
			Add (new ProduceBehaviour ());
			Add (new BombBehaviour ());
			Add (new TransfromBebaviour ());
		}
	}

	public class MGBaseBehaviour : IStateBehaviour<MGState, MGContext, object>
	{
		public MGBaseBehaviour (MGState state) : base (state) {
		}

		protected System.Collections.Generic.List<object> helpers;
		protected MGGrid grid;
		protected IMGActor<MGState> actor;
		protected MGMachine fsm;

		/// <summary>
		/// Clears the cached references; assigning data only changes the local parameter.
		/// </summary>
		public override void Leave (MGContext cnx, object data = null) {
			this.helpers = null;
			this.grid = null;
			this.actor = null;
			this.fsm = null;
			data = null;
		}

		public override void Process (MGContext cnx, object data = null) { }

		public override void Enter (MGContext cnx, object data = null) {
			this.helpers = cnx.grid.helpers;
			this.grid = cnx.grid;
			this.actor = cnx.actor;
			this.fsm = (MGMachine) cnx.fsm;
		}
	}

	public class ExitBehaviour : MGBaseBehaviour
	{
		public ExitBehaviour () : base (MGState.Exit) { }

		public override void Enter (MGContext cnx, object data = null) {
			// Skips base.Enter and takes the machine straight from the context.
			Singleton<ObjectPool<MGMachine>>.Instance.Recycle ((MGMachine) cnx.fsm);
		}
	}

	public class ProduceBehaviour : MGBaseBehaviour
	{
		public ProduceBehaviour () : base (MGState.Produce) { }

		public override void Enter (MGContext cnx, object data = null) {
			base.Enter (cnx);
			// The produce helper refills killed cells; if it returns none, the move ends at Exit.
			var killCells = grid.FindAll (x => grid.IsKill (x));
			var produceCells = this.helpers.Of<IMGProduce> ().Excute (killCells);
			if (Listf.IsNotEmpty (produceCells)) {
				grid.Work (produceCells);
				actor.Act (state, produceCells, () => {
					grid.Complete (produceCells);
					fsm.MoveTo (MGState.Match, produceCells);
				});
			} else {
				fsm.MoveTo (MGState.Exit);
			}
		}
	}

	public class SwapBehaviour : MGBaseBehaviour
	{
		public SwapBehaviour () : base (MGState.Swap) { }

		public override void Enter (MGContext cnx, object data = null) {
			base.Enter (cnx);
			List<MGCell> swapCells = data as List<MGCell>;
			if (Listf.IsEmpty (swapCells)) {
				fsm.MoveTo (MGState.Exit);
				return;
			} else if (swapCells.Count == 1 && grid.logic.actions.ContainsKey (swapCells[0].value)) {
				fsm.MoveTo (MGState.Bomb, swapCells);
				return;
			} else if (swapCells.Count == 2) {
				var from = swapCells[0];
				var to = swapCells[1];
				// grid.Swap refuses killed or busy cells, and the move then exits.
				if (grid.Swap (from, to)) {
					var cells = new List<MGCell> { from, to };
					grid.Work (cells);
					actor.Act (state, cells, () => {
						grid.Complete (cells);
						// Checked after the swap animation: if either swapped piece is special,
						// Bomb handles both cells.
						if (swapCells.Any (x => grid.logic.actions.ContainsKey (x.value))) {
							fsm.MoveTo (MGState.Bomb, swapCells);
							return;
						} else {
							var matchGroups = this.helpers.Of<IMGSwapMatcher> ().Excute (cells);
							if (Listf.IsNotEmpty (matchGroups)) {
								fsm.MoveTo (MGState.Combine, matchGroups);
								return;
							} else if (grid.Swap (from, to)) {
								var backCells = new List<MGCell> { from, to };
								grid.Work (backCells);
								actor.Act (state, backCells, () => {
									grid.Complete (backCells);
									fsm.MoveTo (MGState.Match, backCells);
								});
								return;
							}
						}
						fsm.MoveTo (MGState.Exit);
					});
				} else {
					fsm.MoveTo (MGState.Exit);
				}
			}
		}
	}

	public class MoveBehaviour : MGBaseBehaviour
	{
		public MoveBehaviour () : base (MGState.Move) { }

		public override void Enter (MGContext cnx, object data = null) {
			base.Enter (cnx);
			List<MGCell> cells = data as List<MGCell>;
			if (Listf.IsNotEmpty (cells)) {
				grid.Work (cells);
				actor.Act (state, cells, () => {
					grid.Complete (cells);
					fsm.MoveTo (MGState.Match, cells);
				});
				return;
			} else fsm.MoveTo (MGState.Exit);
		}
	}

	public class TransfromBebaviour : MGBaseBehaviour
	{
		public TransfromBebaviour () : base (MGState.Transfrom) { }

		public override void Enter (MGContext cnx, object data = null) {
			base.Enter (cnx, data);
			List<MGCell> cells = data as List<MGCell>;
			if (Listf.IsNotEmpty (cells)) {
				grid.Work (cells);
				actor.Act (MGState.Combine, cells, () => {
					grid.Complete (cells);
					fsm.MoveTo (MGState.Match, cells);
				});
			}
		}
	}

	public class CombineBehaviour : MGBaseBehaviour
	{
		public CombineBehaviour () : base (MGState.Combine) { }

		public override void Enter (MGContext cnx, object data = null) {
			base.Enter (cnx);
			List<List<MGCell>> cells2 = data as List<List<MGCell>>;
			if (Listf.IsNotEmpty (cells2)) {
				var combineCells = this.helpers.Of<IMGCombine> ().Excute (cells2);
				if (Listf.IsNotEmpty (combineCells)) {
					// remove combine cells from matched cells
					for (int i = cells2.Count - 1; i >= 0; i--) {
						var cells = cells2[i];
						for (int j = cells.Count - 1; j >= 0; j--) {
							if (combineCells.Contains (cells[j])) {
								cells.RemoveAt (j);
							}
						}
						if (cells.Count == 0)
							cells2.RemoveAt (i);
					}
					// The combined cells stay on the board with their new value; only the
					// remaining matched cells go on to Kill.
					grid.Work (combineCells);
					cells2.ForEach (x => grid.Work (x));
					actor.Act (MGState.Combine, combineCells, () => {
						grid.Complete (combineCells);
						cells2.ForEach (x => grid.Complete (x));
						// Kill reads a list whose first item is the groups to clear and whose
						// optional second item lists bombs already fired.
						fsm.MoveTo (MGState.Kill, new List<object> { cells2 });
					});
				} else {
					fsm.MoveTo (MGState.Kill, new List<object> { cells2 });
				}
			} else {
				fsm.MoveTo (MGState.Exit);
			}
		}
	}

	public class KillBehaviour : MGBaseBehaviour
	{
		public KillBehaviour () : base (MGState.Kill) { }

		public override void Enter (MGContext cnx, object data = null) {
			base.Enter (cnx, data);
			List<object> dta = data as List<object>;
			List<List<MGCell>> cells2 = dta[0] as List<List<MGCell>>;
			if (Listf.IsNotEmpty (cells2)) {
				// removeCells gathers every cell to clear, starting with the matched groups.
				List<MGCell> removeCells = Listf.Flatten<MGCell, List<MGCell>> (cells2);
				List<List<MGCell>> bombItems = cells2;
				// Bombs already fired are excluded, so a chain cannot fire the same bomb twice.
				var bombed = (dta.Count > 1) ? (dta[1] as List<MGCell>) : new List<MGCell> ();
				Action loop = null;
				// Each step fires the special pieces from the last batch, drops hits already due
				// for removal, animates the new hits, and calls itself again from the animation
				// callback until a step adds nothing.
				loop = () => {
					var bombs = bombItems.FindAll2 (x => grid.logic.actions.ContainsKey (x.value) && !bombed.Contains (x));
					bombItems = this.helpers.Of<IMGChainBomb> ().Excute (bombs);

					for (int i = bombItems.Count - 1; i >= 0; i--) {
						for (int j = bombItems[i].Count - 1; j >= 0; j--) {
							if (removeCells.Contains (bombItems[i][j])) bombItems[i].RemoveAt (j);
						}
						if (bombItems[i].Count == 0) {
							bombItems.RemoveAt (i);
							bombs.RemoveAt (i);
						}
					}

					if (Listf.IsNotEmpty (bombItems)) {
						var cells = Listf.Flatten<MGCell, List<MGCell>> (bombItems);
						removeCells.AddRange (cells);
						grid.Work (cells);
						bombed.AddRange (bombs);
						actor.Act (state, bombItems, bombs, loop);
					} else {
						// Once a step adds nothing, all collected cells are emptied; those not yet
						// killed are completed, marked killed and passed to Align.
						removeCells.ForEach (x => x.value = grid.logic.empty);
						removeCells = removeCells.FindAll (x => !grid.IsKill (x));
						grid.Complete (removeCells);
						grid.Kill (removeCells);
						fsm.MoveTo (MGState.Align, removeCells);
					}
				};
				if (Listf.IsNotEmpty (cells2)) {
					cells2.ForEach (x => grid.Work (x));
					var cells = cells2.FindAll2 (x => grid.logic.actions.ContainsKey (x.value));
					// The first animation covers the matched groups and any special pieces among
					// them, then starts the chain.
					actor.Act (state, cells2, cells, () => {
						loop();
					});
				} else {
					fsm.MoveTo (MGState.Align);
				}
			} else {
				fsm.MoveTo (MGState.Align);
			}
		}

	}
}
