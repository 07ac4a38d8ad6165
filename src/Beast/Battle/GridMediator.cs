/*
 * Connects the grid view's touch input and kill events to the battle's event dispatcher and to the
 * grid held by GridModel. On GameStartup it takes the model's grid and has the view build the
 * board; on GameStart and TouchUnlock it subscribes the swap and tap handlers, and TouchLock
 * removes them again. Each player action, and each ICellFlow request to transform or match cells,
 * takes an MGMachine from a shared pool, points its context at the machine, the view and the grid,
 * and moves it into a state with the affected cells. Input and kill events are acted on only while
 * IsRunning holds.
 */
using System;
using System.Collections.Generic;
using Beast.MVC;
using Beast.Common;
using Beast.Parttern;
using Beast.Utils;
using Beast.Geom;
using mg;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Beast.Battle{
	public class GridMediator:Mediator, ICellFlow{

		[Inject]
		public CfgService conf { get;set;}

		[Inject]
		public GridView view {get;set;}

		[Inject]
		public GridModel gridModel {get;set;}

		[Inject]
		public BattleModel battleModel{get;set;}

		MGGrid grid;

		public GridMediator(){
		}

		public override void OnRegister(){
			dispatcher.AddListener(GameEvent.GameStart,OnGameStart);
			dispatcher.AddListener(GameEvent.GameStartup,OnLaunch);
			dispatcher.AddListener(GridEvent.TouchLock,OnTouchLock);
			dispatcher.AddListener(GridEvent.TouchUnlock,OnTouchUnlock);
			dispatcher.AddListener(GridEvent.SimulateSwap,OnSimulateSwap);
			dispatcher.AddListener(GridEvent.SimulateTap,OnSimulateTap);

			view.kill.AddListener(OnCellKill);

			// The MGMachine pool is a process-wide singleton, so it is initialized with 10 entries
			// only if no other user has done so already; OnRemove shuts it down.
			if (!Singleton<ObjectPool<MGMachine>>.Instance.initialized) {
				Singleton<ObjectPool<MGMachine>>.Instance.Initialize (10);
			}
		}

		/// <summary>
		/// Lets other code drive a swap through the dispatcher, going through the same running,
		/// range and idle checks as real touch input.
		/// </summary>
		void OnSimulateSwap(IEvent evt){
			OnSwap (((GridInputData)evt.data));
		}

		void OnSimulateTap(IEvent evt){
			OnTap (((GridInputData)evt.data));
		}

		/// <summary>
		/// Unsubscribing the input handlers is how touch is blocked; subscriptions are restored by
		/// TouchUnlock.
		/// </summary>
		void OnTouchLock(){
			this.view.input.onMove.RemoveListener (OnSwap);
			this.view.input.onTap.RemoveListener (OnTap);
		}

		void OnTouchUnlock(){
			this.view.input.onMove.AddListener (OnSwap);
			this.view.input.onTap.AddListener (OnTap);
		}

		void OnLaunch(){
			InitGrid ();
		}

		/// <summary>
		/// Input listeners are removed here as well because GameStart or TouchUnlock may have added
		/// them.
		/// </summary>
		public override void OnRemove(){
			dispatcher.RemoveListener(GameEvent.GameStart,OnGameStart);
			dispatcher.RemoveListener(GameEvent.GameStartup,OnLaunch);
			this.view.input.onMove.RemoveListener (OnSwap);
			this.view.input.onTap.RemoveListener (OnTap);
			this.view.kill.RemoveListener(OnCellKill);

			base.OnRemove ();

			Singleton<ObjectPool<MGMachine>>.Instance.Shutdown ();
		}

		/// <summary>
		/// The grid field must be set here before any tap, swap or ICellFlow call, since all of
		/// them dereference it.
		/// </summary>
		void InitGrid(){
		grid = gridModel.grid;

			view.Init(gridModel.grid);

		}

		void OnGameStart(){
			this.view.input.onMove.AddListener (OnSwap);
			this.view.input.onTap.AddListener (OnTap);
		}

		void OnCellKill(List<MGCell> cells){
			if (IsRunning ()) {
				dispatcher.Dispatch (GridEvent.Kill,cells);
			}
		}

		bool IsRunning(){
			return !battleModel.isPaused && !battleModel.isGameOver && battleModel.isFighting;
		}

		#region ICellFlow implementation
		/// <summary>
		/// Passes the cells to grid.Work; GetCells returns only cells that grid.IsIdle accepts.
		/// </summary>
		public void LockCell (List<MGCell> cells)
		{
			grid.Work (cells);
		}
		public List<MGCell> GetCells (Predicate<MGCell> pred)
		{
			return grid.FindAll (x => pred(x) && grid.IsIdle(x));
		}
		/// <summary>
		/// The callback is invoked right after the Transfrom machine is started, not when the
		/// transformation ends; an empty list only invokes the callback.
		/// </summary>
		public void ChangeCell (List<MGCell> cells, Action callback)
		{
			if(cells.IsNotEmpty()){
				MGMachine machine = Singleton<ObjectPool<MGMachine>>.Instance.Create();
				machine.context.fsm = machine;
				machine.context.actor = view;
				machine.context.grid = grid;
				machine.MoveTo (MGState.Transfrom,cells);
			}
			callback.Invoke ();
		}
		/// <summary>
		/// Completes the cells on the grid first, then starts a Match machine over them; an empty
		/// list does nothing.
		/// </summary>
		public void UnlockCell (List<MGCell> cells)
		{
			if(cells.IsNotEmpty()){
				grid.Complete (cells);
				MGMachine machine = Singleton<ObjectPool<MGMachine>>.Instance.Create();
				machine.context.fsm = machine;
				machine.context.actor = view;
				machine.context.grid = grid;
				machine.MoveTo (MGState.Match,cells);
			}
		}
		#endregion

		void OnTap(GridInputData data){
			if (!IsRunning ()) {
				return;
			}
			int row = data.row;
			int col = data.col;
			if (!grid.InRange (row,col)) {
				return;
			}
			MGCell source = grid.Get(row,col);

			// Only idle cells whose value has an entry in grid.logic.actions start a Bomb state;
			// other taps are ignored.
			if (grid.logic.actions.ContainsKey(source.value) && grid.IsIdle(source)) {
				MGMachine machine = Singleton<ObjectPool<MGMachine>>.Instance.Create();
				machine.context.fsm = machine;
				machine.context.actor = view;
				machine.context.grid = grid;
				machine.MoveTo (MGState.Bomb,new List<MGCell>(){
					source
				});
			}
		}

		void OnSwap(GridInputData data){
			if(!IsRunning ()){
				return;
			}
			if(!data.orientation.IsValid()){
				return;
			}

			MGMachine machine = Singleton<ObjectPool<MGMachine>>.Instance.Create();
			machine.context.fsm = machine;
			machine.context.actor = view;
			machine.context.grid = grid;

			MGCell source = grid.InRange(data.row,data.col)?grid.Get(data.row,data.col):null;
			if(source != null && grid.IsIdle(source) && data.orientation.IsValid()){
				int row = source.row;
				int col = source.col;
				// East and West shift the column, Nort and South the row; a swap East from row 2,
				// column 3 targets row 2, column 4, and a target off the board is ignored.
				switch(data.orientation){
				case Orientation2D.East:col++;
					break;
				case Orientation2D.West:col--;
					break;
				case Orientation2D.Nort:row++;
					break;
				case Orientation2D.South:row--;
					break;
				}

				if(grid.InRange(row,col)){
					MGCell target = grid.Get(row,col);
					if(target != null && grid.IsIdle(target)){
						machine.MoveTo (MGState.Swap,new List<MGCell>(){
							source,
							target
						});

						// Each started swap reports a value of 1 for the swap-check condition.
						dispatcher.Dispatch(CommonEvent.Condition,new ConditionData{
							from = ConditionID.CONDITION_ID_LIMIT_TARGETS_55,
							cond = ConditionType.CONDITION_TYPE_LIMIT_TARGETS_SWAP_CHECK,
							value = 1f
						});
					}
				}
			}
		}

	}
}
