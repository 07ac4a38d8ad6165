using System;

namespace Beast.Fsm
{
    public interface IState<TContext> : IDisposable where TContext : Context
    {
        TContext context { get; set; }

        void Enter();

        void Leave();
    }
}
