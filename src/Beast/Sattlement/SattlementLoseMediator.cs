/*
 * Drives the defeat screen. It picks the star layout from the battle type, and each of its four
 * buttons leaves the battle and loads the Home scene. The three shortcut buttons also set a
 * GlobalModel flag before the scene change. They get listeners only when none of the three
 * tutorials checked here is pending.
 */
using Beast.Common;
using Beast.MVC;

namespace Beast.Sattlement
{
    public class SattlementLoseMediator : Mediator
    {
        [Inject]
        public SattlementLoseView view { get; set; }
        [Inject]
        public BattleModel battleModel { get; set; }

        [Inject]
        public GlobalModel globalModel { get; set; }

        [Inject]
        public BattleResult.BattleResultModel battleResultModel { get; set; }

        [Inject]
        public Tutorial.TutorialModel tutorialModel { get; set; }

        public override void OnRegister()
        {
            // Any battle type other than World uses the arena layout.
            if (battleModel.battleType == BattleType.World)
                view.SetWorldMode();
            else
                view.SetArenaMode();

            view.backBtn.onClick.AddListener(OnBack);


            // While any of these tutorials is pending, the shortcut buttons have no listener and
            // do nothing when pressed.
            if(!tutorialModel.HasTIncubator() && !tutorialModel.HasTWorld() && !tutorialModel.HasTBattle()) {
                view.gemBtn.onClick.AddListener(GoShop);
                view.shardBtn.onClick.AddListener(GoShard);
                view.reinforceBtn.onClick.AddListener(GoReinforcement);
            }
        }

        public override void OnRemove()
        {
            view.backBtn.onClick.RemoveListener(OnBack);
            view.gemBtn.onClick.RemoveListener(GoShop);
            view.shardBtn.onClick.RemoveListener(GoShard);
            view.reinforceBtn.onClick.RemoveListener(GoReinforcement);
        }

        void OnBack()
        {
            // Each handler calls Leave before LoadScene; of the four, only this one also hides the
            // view first.
            battleModel.Leave();
            view.gameObject.SetActive(false);
            dispatcher.Dispatch(GlobalEvent.LoadScene, "Home");
        }

        void GoShop()
        {
            globalModel.isFailToGemShop = true;
            battleModel.Leave();
            dispatcher.Dispatch(GlobalEvent.LoadScene, "Home");
        }

        void GoShard()
        {
            globalModel.isFailToShardShop = true;
            battleModel.Leave();
            dispatcher.Dispatch(GlobalEvent.LoadScene, "Home");
        }

        void GoReinforcement()
        {
            globalModel.isFailToHero = true;
            battleModel.Leave();
            dispatcher.Dispatch(GlobalEvent.LoadScene, "Home");
        }
    }
}
