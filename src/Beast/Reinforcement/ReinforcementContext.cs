/*
 * Wires the reinforcement module into the strange IoC context. Both reinforcement models are bound
 * as singletons, so commands and mediators resolved here share one instance of each. Each
 * reinforcement event is mapped to the command that verifies and then performs it, and four views
 * are paired with their mediators, which are attached when those views register.
 */
using UnityEngine;
using strange.extensions.context.api;
using Beast.MVC;
using Beast.Common;

namespace Beast.Reinforcement
{
    class ReinforcementContext : Context
    {
        public ReinforcementContext(MonoBehaviour view) : base(view)
        {

        }

        protected override void mapBindings()
        {
            base.mapBindings();

            injectionBinder.Bind<HeroReinforcementModel>().ToSingleton();
            injectionBinder.Bind<EquipmentReinforcementModel>().ToSingleton();

            commandBinder.Bind(EquipmentReinforcementEvent.LevelUp).To<EquipmentLevelUpCmd>();
            commandBinder.Bind(HeroReinforcementEvent.LevelUp).To<HeroLevelUpCmd>();
            commandBinder.Bind(HeroReinforcementEvent.Evolve).To<HeroEvolveCmd>();
            commandBinder.Bind(HeroReinforcementEvent.Combine).To<HeroShardCombineCmd>();

            mediationBinder.Bind<HeroUpgradeView>().To<HeroUpgradeViewMediator>();
            mediationBinder.Bind<EquipmentUpgadeView>().To<EquipmentUpgradeViewMediator>();
            mediationBinder.Bind<HeroesView>().To<HeroesViewMediator>();
            mediationBinder.Bind<HeroEnhanceView>().To<HeroEnhanceViewMediator>();
        }
        public override void Launch()
        {
            base.Launch();
        }
    }
}
