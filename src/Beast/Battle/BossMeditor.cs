/*
 * Waits for GameStart, then shows the boss intro on its BossView when the battle model marks a
 * boss stage, or otherwise destroys its own game object.
 */
using Beast.MVC;
using Beast.Unity;
using UnityEngine;

namespace Beast.Battle
{
    public class BossMeditor : global::Beast.MVC.Mediator
    {
        [Inject]
        public BossView view { get; set; }

        [Inject]
        public global::Beast.Common.BattleModel model { get; set; }

        public override void OnRegister()
        {
            dispatcher.AddListener(GameEvent.GameStart, OnGameStart);
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(GameEvent.GameStart, OnGameStart);
        }

        private void OnGameStart()
        {
            if (model.isBossStage)
            {
                view.Show();
            }
            else
            {
                // On a non-boss stage the view is removed entirely, not just hidden.
                GameObject.Destroy(this.gameObject);
            }
        }
    }
}
