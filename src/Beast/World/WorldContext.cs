/*
 * Dependency setup for the world scene. It registers shared single instances of the world, stage
 * and incubator energy models, maps each world event to the command that handles it, and pairs
 * each world view type with its mediator. The base bindings are mapped first, so these are added
 * on top of them.
 */
using Beast.Common;
using Beast.MVC;
using UnityEngine;

namespace Beast.World
{
    public class WorldContext : Context
    {
        public WorldContext(MonoBehaviour view)
            : base(view)
        {
        }

        protected override void mapBindings()
        {
            base.mapBindings();

            // ToSingleton gives every injection in this context the same instance, so WorldModel
            // and StageModel state is shared across commands and mediators.
            injectionBinder.Bind<WorldModel>().ToSingleton();
            injectionBinder.Bind<StageModel>().ToSingleton();
            injectionBinder.Bind<IncubatorEnergyModel>().ToSingleton();

            commandBinder.Bind(WorldEvent.WorldUnlock).To<WorldUnlockCmd>();
            commandBinder.Bind(WorldEvent.BattleStart).To<BattleStartCmd>();
            commandBinder.Bind(WorldEvent.HeroCDFinish).To<HeroCDFinishCmd>();
            commandBinder.Bind(WorldEvent.WorldCDFinish).To<WorldCDFinishCmd>();
            commandBinder.Bind(WorldEvent.BattleStartSuccess).To<BattleStartSuccessCmd>();
            commandBinder.Bind(WorldEvent.WorldUnlockFriend).To<FacebookFriendRequestCmd>();

            mediationBinder.Bind<WorldView>().To<WorldViewMediator>();
            mediationBinder.Bind<WorldReadyView>().To<WorldReadyViewMediator>();
            mediationBinder.Bind<WorldEquipmentSelectView>().To<WorldEquipmentSelectViewMediator>();
            mediationBinder.Bind<WorldHeroSelectView>().To<WorldHeroSelectViewMediator>();
            mediationBinder.Bind<StaticView>().To<StaticViewMediator>();
            mediationBinder.Bind<IncubatorEnergyBar>().To<IncubatorEnergyBarMediator>();
            mediationBinder.Bind<WorldRewardView>().To<WorldRewardViewMediator>();
        }
    }
}
