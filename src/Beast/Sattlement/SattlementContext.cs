/*
 * Sets up the battle settlement bindings: one shared BattleResultModel singleton, plus a mediator
 * for the main settlement view and for each of the lose, arena win and world win views.
 */
using Beast.MVC;
using Beast.Common;
using UnityEngine;
namespace Beast.Sattlement {
    // 战斗结算Mvcs
    public class SattlementContext : Context {
        public SattlementContext(MonoBehaviour view) : base(view) { }

        protected override void mapBindings() {
            base.mapBindings();
            
            injectionBinder.Bind<BattleResult.BattleResultModel>().ToSingleton();            
            mediationBinder.Bind<SattlementView>().To<SattlementMediator>();
            mediationBinder.Bind<SattlementLoseView>().To<SattlementLoseMediator>();
            mediationBinder.Bind<SattlementWinArenaView>().To<SattlementWinArenaMediator>();
            mediationBinder.Bind<SattlementWinWorldView>().To<SattlementWinWorldMediator>();
        }
    }
}
