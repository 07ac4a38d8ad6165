/*
 * Fluent state behaviour. Chained calls register callbacks and set the next-state selector and
 * lifetime. Process, Enter and Leave each run their own callbacks in registration order, passing
 * the same context and data.
 */
using System;
using System.Collections.Generic;

namespace ralvoria.fsm
{
   
    public class LiteBehaviour<TState, TContext, TData> : IStateBehaviour<TState, TContext, TData>   {
        List<Action<TContext, TData>> processors = new List<Action<TContext, TData>>();
        
        List<Action<TContext, TData>> enters = new List<Action<TContext, TData>>();

        List<Action<TContext, TData>> leaves = new List<Action<TContext, TData>>();

        public LiteBehaviour(TState state) : base(state)
        {

        }

        public LiteBehaviour<TState, TContext, TData> MoveTo(TState state)
        {
            // Wraps the fixed state in a selector, so both overloads store a NextStateSelector;
            // each later MoveTo replaces the earlier one.
            return MoveTo(()=>state);
        }

        public LiteBehaviour<TState, TContext, TData> MoveTo(Func<TState> func)
        {
            this.NextStateSelector = func;
            return this;
        }

        public LiteBehaviour<TState, TContext, TData> Expire(float duration)
        {
            // Stores duration in the inherited life member; each call overwrites the previous
            // value.
            this.life = duration;
            return this;
        }

        public LiteBehaviour<TState, TContext, TData> OnProcess(Action<TContext, TData> callback)
        {
            this.processors.Add(callback);
            return this;
        }

        public LiteBehaviour<TState, TContext, TData> OnEnter(Action<TContext, TData> callback)
        {
            this.enters.Add(callback);
            return this;
        }

        public LiteBehaviour<TState, TContext, TData> OnLeave(Action<TContext, TData> callback)
        {
            this.leaves.Add(callback);
            return this;
        }

        public override void Process(TContext cnx, TData data = default(TData))
        {
            // List.ForEach stops at the first callback that throws, so callbacks registered after
            // it do not run.
            processors.ForEach(x => x(cnx, data));
        }

        public override void Enter(TContext cnx, TData data = default(TData))
        {
            enters.ForEach(x => x(cnx, data));
        }

        public override void Leave(TContext cnx, TData data = default(TData))
        {
            leaves.ForEach(x => x(cnx, data));
        }
    }
}
