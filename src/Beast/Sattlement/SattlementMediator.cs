/*
 * Commits the battle result as soon as it registers, then picks which settlement screen to load
 * from the outcome. BattleComplete on the model is answered with a success or failed event, so
 * both listeners are added before the commit call. A failed event sends the player Home. A success
 * event loads the lose view, or the arena or world win view.
 */
using UnityEngine;
using Beast.MVC;
using Beast.Common;
using UnityEngine.UI;
using Beast.Utils;
using UniRx;
using DG.Tweening;
using LitJson;
using Beast.Unity.UI;

namespace Beast.Sattlement {
    /// <summary>
    /// 结算界面 逻辑部分
    /// </summary>
    public class SattlementMediator : Mediator {
        [Inject]
        public SattlementView view { get; set; }

        [Inject]
        public BattleResult.BattleResultModel model { get; set; }

        public override void OnRegister() {
            dispatcher.AddListener(BattleResult.BattleResultEvent.BattleCompleteFailed, OnFailed);
            dispatcher.AddListener(BattleResult.BattleResultEvent.BattleCompleteSuccess, OnSuccess);

            CommitBattleResult();
        }

        public override void OnRemove() {
            dispatcher.RemoveListener(BattleResult.BattleResultEvent.BattleCompleteFailed, OnFailed);
            dispatcher.RemoveListener(BattleResult.BattleResultEvent.BattleCompleteSuccess, OnSuccess);
        }

        void CommitBattleResult() {
            model.BattleComplete();
        }

        void OnSuccess() {
            if (model.IsLose()) {
                view.LoadSattlementLoseView();
            } else {
                // A win in any battle type other than Arena or World loads no screen.
                if(model.battle.battleType == BattleType.Arena)
                    view.LoadSattlementArenaWinView();
                else if(model.battle.battleType == BattleType.World)
                    view.LoadSattlementWorldWinView();
            }
        }


        void OnFailed() {
            dispatcher.Dispatch(GlobalEvent.LoadScene, "Home");
        }
    }
}
