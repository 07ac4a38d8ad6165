namespace ralvoria.fsm {
	public interface IContext<TState, TContext, TData> {
		IFsm<TState, TContext, TData> fsm { get; }
	}

	public interface IFsm<TState, TContext, TData> {
		string name { get; set; }
		TState currentState { get; }
		TState prevState { get; }
		TContext context { get; set; }
		void Process(float time = -1, TData data = default(TData));
		void MoveTo(TState newState, TData data = default(TData));
		void Next(TData data = default(TData));
	}
}
