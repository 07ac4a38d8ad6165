/*
 * State contract: Enter, Leave, Dispose, and a settable context whose type derives from
 * MVC.Context.
 */
using System;

namespace Beast.Fsm
{
    public interface IState<TContext> : IDisposable where TContext : MVC.Context
    {
        TContext context { get; set; }

        void Enter();

        void Leave();
    }
}
