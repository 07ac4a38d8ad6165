/*
 * A generic finite-state machine: Fsm keeps one behaviour per state, and MoveTo leaves the current
 * behaviour, records the previous state and enters the new one. Process forwards ticks to the
 * current behaviour and, for behaviours with a life, moves to the selected next state once the
 * elapsed time reaches that life. FsmLite is a machine whose fsm property refers to itself and
 * which advances through each behaviour's NextStateSelector. IStateBehaviour is the base class
 * every state's behaviour extends.
 */
using System;
using System.Collections.Generic;

namespace ralvoria.fsm  {
	public class FsmLite<TState, TData> : Fsm<TState, FsmLite<TState, TData>, TData>, IContext<TState, FsmLite<TState, TData>, TData> {
		public FsmLite(){
			this.fsm = this;
		}
		public IFsm<TState, FsmLite<TState, TData>, TData> fsm{get;protected set;}
		/// <summary>
		/// Advances through Next, so it throws if the current state has no NextStateSelector, and
		/// fails if no state has been entered yet.
		/// </summary>
		public void MoveTo(TData data = default(TData)){
			Next (data);
		}
	}

	public class Fsm<TState, TContext, TData> : IFsm<TState,TContext,TData>
		where TContext:IContext<TState, TContext, TData> {

		public string name{get;set;}
		public TState currentState {get; protected set;}
		public TState prevState { get; protected set; }
		public TContext context {get;set;}

		protected IStateBehaviour<TState, TContext, TData> currentBehaviour = null;
		protected float stateStartTime = 0f;

		protected Dictionary<TState, IStateBehaviour<TState, TContext, TData> >
		behaviours = new Dictionary<TState, IStateBehaviour<TState, TContext, TData> >();

		public Fsm(){
		}

		/// <summary>
		/// Dictionary.Add throws on a second behaviour for the same state.
		/// </summary>
		public T Add<T>(T behaviour) where T : IStateBehaviour<TState, TContext, TData> {
			this.behaviours.Add(behaviour.state, behaviour);
			return behaviour;
		}

		public T Add<T>(TState state) where T : IStateBehaviour<TState, TContext, TData> {

			// T must have a public constructor taking the state as its only argument.
			var behaviour = (T) Activator.CreateInstance (typeof (T), state);
			this.behaviours.Add (behaviour.state, behaviour);
			return behaviour;
		}

		public LiteBehaviour<TState,TContext,TData> Add(TState state){
			var behaviour = new LiteBehaviour<TState,TContext,TData> (state);
			this.behaviours.Add (behaviour.state, behaviour);
			return behaviour;
		}

		public virtual void Process(float time = -1, TData data = default(TData)) {
			if (currentBehaviour != null) {
				if (currentBehaviour.life != null) {
					// MoveTo sets stateStartTime to -1, so the first Process after entering a
					// state records its time as the start.
					if (stateStartTime < 0) {
						stateStartTime = time;
					}
					var progress = 0f;

					// With life 2 and start 10, a tick at 11 gives 0.5 and a tick at 12 gives 1,
					// which moves on; the behaviour's Process still runs on that final tick, and
					// without a NextStateSelector the state is kept.
					progress = (time - stateStartTime) / currentBehaviour.life.Value;
					currentBehaviour.Process (context, data);

					if (progress >= 1) {
						if (currentBehaviour.NextStateSelector != null) {
							MoveTo(currentBehaviour.NextStateSelector(), default(TData));
						}
					}
				}else{
					currentBehaviour.Process (context, data);
				}
			}
		}

		/// <summary>
		/// Leave receives default data rather than the new data, and moving to the current state
		/// leaves and re-enters it.
		/// </summary>
		public virtual void MoveTo(TState newState, TData data = default(TData)){
			this.stateStartTime = -1;
			if(currentBehaviour != null){
				currentBehaviour.Leave(this.context, default(TData));
			}
			this.prevState = currentState;
			this.currentState = newState;
			// A state with no registered behaviour throws here, after Leave has run and both state
			// fields have changed.
			currentBehaviour = this.behaviours[newState];

			currentBehaviour.Enter(context, data);
		}


		public virtual void Next(TData data = default(TData)){
			if(currentBehaviour.NextStateSelector == null){
				throw new InvalidOperationException(string.Format("[FSM {0}]:NextStateSelector is not found at [State {1}].",name,currentState));
			}
			MoveTo (currentBehaviour.NextStateSelector(),data);
		}
	}

	public static class FsmExtension{
		public static LiteBehaviour<TState,TContext,TData> Add<TState,TContext,TData>(this Fsm<TState, TContext, TData> fsm,TState state) where TContext:IContext<TState, TContext, TData> {
			return fsm.Add<LiteBehaviour<TState,TContext,TData>> (state);
		}
	}
	public abstract class IStateBehaviour<TState, TContext, TData>{
		public abstract void Process(TContext cnx, TData data = default(TData));
		public abstract void Enter(TContext cnx, TData data = default(TData));
		public abstract void Leave(TContext cnx, TData data = default(TData));

		public TState state{get;protected set;}
		public IStateBehaviour(TState state){
			this.state = state;
		}

		/// <summary>
		/// Measured in the same units as the time passed to Process; null means the state never
		/// ends on its own.
		/// </summary>
		public float? life{ get; protected set; }
		public Func<TState> NextStateSelector{ get; protected set; }
	}

}
