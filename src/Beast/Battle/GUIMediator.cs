/*
 * Translates battle events into updates on the in-battle HUD view. On registration it subscribes
 * to dispatcher events for game start and over, equipment progress, skill cooldown, hero status
 * and the super button, to the per-second signal, and to the view's own events; OnRemove detaches
 * the same set. Hero events carry a HeroBattleData whose type chooses what changes, and whose from
 * or to field is compared with GroupUtils.SELF to pick the side. Clicks coming from the view are
 * turned into dispatched commands for pausing, shutting down and using the super.
 */
using System.Linq;
using strange.extensions.dispatcher.eventdispatcher.api;
using Beast.MVC;
using Beast.Data;
using Beast.TimerUtils;
using Beast.Managers;
using Beast.Common;

namespace Beast.Battle
{
    /// <summary>
    /// 中间层
    /// </summary>
    public class GUIMediator : Mediator
    {
        [Inject]
        public SecondSignal secondSignal { get; set; }

        [Inject]
        public BattleModel battleModel { get; set; }

        [Inject]
        public SelfPlayer selfPlayer { get; set; }

        [Inject]
        public RobotPlayer robotPlayer { get; set; }

        [Inject]
        public EquipmentModel battleEquipmentModel { get; set; }

        [Inject]
        public UserModel userModel { get; set; }

        [Inject]
        public GUIView view { get; set; }

        [Inject]
        public CfgService conf { get; set; }


        public override void OnRegister()
        {
            dispatcher.AddListener(GameEvent.GameStartup, OnLaunch);

            dispatcher.AddListener(GameEvent.GameOver, OnGameOver);
            dispatcher.AddListener(EquipmentEvent.Update, OnBattleEquipmentPowerChange);
            dispatcher.AddListener(EquipmentEvent.StartupStart, OnBattleEquipmentPowerChange);
            dispatcher.AddListener(HeroEvent.SkillCD, OnSkillCD);
            dispatcher.AddListener(HeroEvent.Valid, OnHeroDataValid);
            dispatcher.AddListener(HeroEvent.Transfrom, OnHeroDataValid);
            dispatcher.AddListener(GUIEvent.UpdateSuper, UpdateBtnSuper);

            secondSignal.AddListener(OnGameTimeUpdate);
            view.onPause.AddListener(OnPause);
            view.onConfirm.AddListener(OnResultConfirm);
            view.onResume.AddListener(OnResume);
            view.onSuper.AddListener(OnSuper);
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(GameEvent.GameStartup, OnLaunch);
            dispatcher.RemoveListener(GameEvent.GameOver, OnGameOver);
            dispatcher.RemoveListener(EquipmentEvent.Update, OnBattleEquipmentPowerChange);
            dispatcher.RemoveListener(EquipmentEvent.StartupStart, OnBattleEquipmentPowerChange);
            dispatcher.RemoveListener(HeroEvent.SkillCD, OnSkillCD);
            dispatcher.RemoveListener(HeroEvent.Valid, OnHeroDataValid);
            dispatcher.RemoveListener(HeroEvent.Transfrom, OnHeroDataValid);
            dispatcher.RemoveListener(GUIEvent.UpdateSuper, UpdateBtnSuper);

            secondSignal.RemoveListener(OnGameTimeUpdate);
            view.onPause.RemoveListener(OnPause);
            view.onConfirm.RemoveListener(OnResultConfirm);
            view.onResume.RemoveListener(OnResume);
            view.onSuper.RemoveListener(OnSuper);
        }

        /// <summary>
        /// Handles both the Valid and the Transfrom hero events, and evt.data must be a
        /// HeroBattleData. Otherwise data is null and the field reads throw.
        /// </summary>
        private void OnHeroDataValid(IEvent evt)
        {
            var data = evt.data as HeroBattleData;
            // The side defaults to the acting hero's group, and the heal and damage cases replace
            // it with the target's group.
            var isSelf = data.from == GroupUtils.SELF;

            switch (data.type)
            {
                // Heal has no statements of its own and falls through into the damage case, so
                // both refresh the target side's HP bar.
                case CommonDict.D1_FIGHT_HEAL:

                case CommonDict.D1_FIGHT_MAKE_DAMAGE:
                    isSelf = data.to == GroupUtils.SELF;
                    // The ratio is current HP over original HP, for example hp 30 over originHp
                    // 120 gives 0.25.
                    view.UpdateHpBar(isSelf, isSelf ?
                        (float)selfPlayer.hp / selfPlayer.originHp :
                        (float)robotPlayer.hp / robotPlayer.originHp);
                    break;

                    // 卸下卡牌
                case CommonDict.D1_FIGHT_DIE:

                    // 卡牌的位置
                    var spellPos = (isSelf ? battleModel.self : battleModel.opponent).heroes.Find(x => x.hero.id == data.value).pos;
                    // Model positions are 1-based while UpdateSlot takes a 0-based index within
                    // the side, hence pos - 1. The lookup assumes the hero id is in that side's
                    // list.
                    view.UpdateSlot(isSelf, false, spellPos - 1);

                    // Only a death on the local side disables the super button.
                    if (isSelf)
                        view.UpdateSuper(false);

                    break;

                    // 卡牌使用
                case CommonDict.D1_FIGHT_GO_FIGHT:

                    // 卡牌的位置
                    spellPos = (isSelf ? battleModel.self : battleModel.opponent).heroes.Find(x => x.hero.id == data.value).pos;
                    // Looks up the same entry a second time to get the hero itself, whose itemId
                    // picks the super animation.
                    var spellHero = (isSelf ? battleModel.self : battleModel.opponent).heroes.Find(x => x.hero.id == data.value).hero;

                    view.UpdateSlot(isSelf, true, spellPos - 1);

                    if (battleModel.battleType == BattleType.Arena || isSelf)
                    {
                        view.CreateSuper(isSelf, spellHero.itemId);
                    }
                    else
                    {
                        view.CreateSuper(isSelf, spellHero.itemId);
                    }
                    break;

                case CommonDict.D1_FIGHT_CHANGE_SKILL:
                    // A skill change plays the super animation that the earlier go-fight event
                    // created for that side.
                    view.HeroSkillStartup(isSelf);
                    break;
                default:
                    break;
            }
        }

        private void OnBattleEquipmentPowerChange(IEvent e)
        {
            // Both Update and StartupStart carry the equipment slot number as an int payload, and
            // the view treats it as 1-based. A slot with no record is ignored.
            var slot = (int)e.data;
            var record = battleEquipmentModel.records.Find(x => x.slot == slot);

            if (record != null)
            {
                view.UpdateEquipmentProgress(slot, record.ratio);
            }
        }

        /// <summary>
        /// The pause command is dispatched before the popup opens by resource path. That popup's
        /// own mediator handles quit and resume.
        /// </summary>
        private void OnPause()
        {
            dispatcher.Dispatch(GameEvent.GamePauseCmd);
            PopupManager.Instance.Popup("UI/BattlePauseView");
        }

        /// <summary>
        /// Confirming the result panel shuts the game down.
        /// </summary>
        private void OnResultConfirm()
        {
            dispatcher.Dispatch(GameEvent.GameShutdownCmd);
        }

        private void OnResume()
        {
        }

        private void OnSuper()
        {
            dispatcher.Dispatch(GUIEvent.SuperClick);
        }

        /// <summary>
        /// The elapsed-seconds argument is not used, and the clock always shows the model's
        /// remaining time.
        /// </summary>
        private void OnGameTimeUpdate(int passed)
        {
            view.UpdateGameTime(battleModel.timeLeft);
        }

        private void OnGameOver()
        {
            // A winOrLose of 1 shows the win image, and any other value shows the loss image. The
            // super button is then disabled and the view component is switched off.
            view.ShowResult(battleModel.winOrLose == 1);
            view.UpdateSuper(false);
            view.enabled = false;
        }

        private void UpdateBtnSuper(IEvent evt)
        {
            // Convert.ToBoolean accepts a bool, numeric or string payload, and a null payload
            // gives false.
            view.UpdateSuper(System.Convert.ToBoolean(evt.data));
        }

        private void OnSkillCD(IEvent evt)
        {
            var data = evt.data as HeroBattleData;

            // Only a cooldown on the local side disables the super button.
            if (data.from == GroupUtils.SELF)
            {
                view.UpdateSuper(false);
            }
        }

        /// <summary>
        /// Fills the HUD once at game start: both summaries, both teams, the clock and the
        /// equipment slots.
        /// </summary>
        private void OnLaunch()
        {
            var isSelf = true;

            view.SetSummary(isSelf, battleModel.self.profile);

            // The opponent's profile is shown only in arena battles. Otherwise a null profile
            // hides the opponent's summary panel.
            if (battleModel.battleType == BattleType.Arena)
            {
                view.SetSummary(!isSelf, battleModel.opponent.profile);
            }
            else
            {
                // throw away the profile.
                view.SetSummary(!isSelf, null);
            }

            // The local team goes into hero slots 0-2 and the opponent's into slots 3-5.
            view.SetTeam(isSelf, battleModel.self.heroes);
            view.SetTeam(!isSelf, battleModel.opponent.heroes);
            view.UpdateGameTime(battleModel.timeLeft);
            // Arena battles use the arena equipment set, and every other battle type uses the
            // world set.
            view.SetEquipments(battleModel.battleType == BattleType.Arena ? userModel.arenaEquipments : userModel.worldEquipments);
        }
    }
}
