/*
 * Links battle events to VSHeroView. GameStartup starts the ready countdown, and
 * GUIEvent.SuperClick fires the self side's skill through SkillModel. HeroEvent.Valid messages
 * become view calls by type: damage and heal numbers appear on the side named by `data.to`, while
 * death, arrival and attack use the side named by `data.from`. GameOver turns the view off. Each
 * listener added in OnRegister is removed in OnRemove.
 */
using Beast.Common;
using Beast.Data;
using Beast.MVC;
using Beast.TimerUtils;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using UnityEngine.Events;

namespace Beast.Battle
{
    public class VSHeroMediator : Mediator
    {
        [Inject]
        public CfgService conf { get; set; }

        [Inject]
        public BattleModel battleModel { get; set; }

        [Inject]
        public VSHeroView view { get; set; }

        [Inject]
        public SkillModel skillModel { get; set; }

        public VSHeroMediator()
        {
        }

        public override void OnRegister()
        {
            base.OnRegister();
            view.readyGo.AddListener(OnReady);
            dispatcher.AddListener(GameEvent.GameStart, OnGameStart);
            dispatcher.AddListener(GameEvent.GameOver, OnGameOver);
            dispatcher.AddListener(GameEvent.GameStartup, OnLaunch);
            dispatcher.AddListener(HeroEvent.Valid, OnHeroDataValid);
            dispatcher.AddListener(GUIEvent.SuperClick, OnSkillPerformance);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            view.readyGo.RemoveListener(OnReady);
            dispatcher.RemoveListener(GameEvent.GameStart, OnGameStart);
            dispatcher.RemoveListener(GameEvent.GameStartup, OnLaunch);
            dispatcher.RemoveListener(HeroEvent.Valid, OnHeroDataValid);
            dispatcher.RemoveListener(GUIEvent.SuperClick, OnSkillPerformance);
            dispatcher.RemoveListener(GameEvent.GameOver, OnGameOver);
        }

        private void OnGameStart()
        {

        }

        private void OnLaunch()
        {
            view.Ready();
        }

        private void OnReady()
        {
        }

        /// <summary>
        /// Only the view is switched off here. The dispatcher listeners stay until OnRemove, so
        /// later Valid messages still call into the disabled view.
        /// </summary>
        private void OnGameOver()
        {
            view.enabled = false;
            view.readyGo.RemoveListener(OnReady);
        }

        private void OnSkillPerformance()
        {
            skillModel.PerformanceSkill(CommonDict.D1_FIGHT_OBJECT_SELF);
        }

        private void OnHeroDataValid(IEvent evt)
        {
            var data = evt.data as HeroBattleData;

            // isSelf describes the sending side and is used only for die, arrival and attack
            // messages.
            var isSelf = data.from == CommonDict.D1_FIGHT_OBJECT_SELF;

            switch (data.type)
            {
                // The number appears on the damaged side with a minus sign: a value of 25 aimed at
                // self shows "-25" on the self side.
                case CommonDict.D1_FIGHT_MAKE_DAMAGE:
                    view.MakeDamage(
                        data.to == CommonDict.D1_FIGHT_OBJECT_SELF,
                        "-" + data.value.ToString()
                    );
                    break;
                case CommonDict.D1_FIGHT_HEAL:
                    view.MakeHeal(
                        data.to == CommonDict.D1_FIGHT_OBJECT_SELF,
                        "+" + data.value.ToString());
                    break;
                case CommonDict.D1_FIGHT_DIE:
                    // `data.value` carries the hero id that HeroLeave looks up.
                    view.HeroLeave(isSelf, data.value);
                    break;
                case CommonDict.D1_FIGHT_GO_FIGHT:
                    // The hero id is looked up in that side's roster to get the item id that picks
                    // the animation prefab.
                    var battleHero = (data.from == CommonDict.D1_FIGHT_OBJECT_SELF
                                        ? battleModel.self : battleModel.opponent).heroes.Find(x => x.hero.id == data.value);

                    view.HeroCome(isSelf, data.value, battleHero.hero.itemId);
                    break;
                // The attack amount is shown without a sign on the attacker's side. Types not
                // listed, such as skill changes and revivals, are ignored here.
                case CommonDict.D1_FIGHT_ATTACK:
                    view.MakeAttack(
                        isSelf,
                        data.value.ToString()
                    );
                    break;
            }

        }
    }
}
