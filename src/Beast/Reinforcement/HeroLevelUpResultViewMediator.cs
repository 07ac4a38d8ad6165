/*
 * Fills the level-up result popup on register from the model's selected hero. Attack and hp gains
 * are the differences from HeroDataBefore, which must be set before this popup opens.
 */
using Beast.MVC;

namespace Beast.Reinforcement
{
    public class HeroLevelUpResultViewMediator : Mediator
    {
        [Inject]
        public HeroLevelUpResultView view { get; set; }

        [Inject]
        public HeroReinforcementModel model { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            Init();
        }

        public override void OnRemove()
        {
            base.OnRemove();
        }

        void Init()
        {
            view.SetHero(model.SelectedHero, -1);
            view.SetAtkAdd(model.SelectedHero.atk - model.HeroDataBefore.atk);
            view.SetHpAdd(model.SelectedHero.hp - model.HeroDataBefore.hp);
        }

    }

}
