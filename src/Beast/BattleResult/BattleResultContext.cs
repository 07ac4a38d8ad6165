/*
 * Wires the battle-result scene: the model is bound as a singleton,
 * BattleResultEvent.BattleComplete runs BattleCommitCmd, and BattleResultView gets its mediator.
 * Launch dispatches BattleComplete after base.Launch, so the command calls
 * BattleResultModel.BattleComplete once per launch with all bindings in place.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using Beast.MVC;
using strange.extensions.command.api;

namespace Beast.BattleResult
{
    public class BattleResultContext : Context
    {
        public BattleResultContext(MonoBehaviour view) : base(view)
        {

        }

        protected override void mapBindings()
        {
            base.mapBindings();

            injectionBinder.Bind<BattleResultModel>().ToSingleton();
            commandBinder.Bind(BattleResultEvent.BattleComplete).To<BattleCommitCmd>();
            mediationBinder.Bind<BattleResultView>().To<BattleResultViewMediator>();
        }

        public override void Launch()
        {
            base.Launch();
            dispatcher.Dispatch(BattleResultEvent.BattleComplete);
        }
    }

    public class BattleCommitCmd : Command
    {
        [Inject]
        public BattleResultModel model { get; set; }

        public override void Execute()
        {
            model.BattleComplete();
        }
    }
}
