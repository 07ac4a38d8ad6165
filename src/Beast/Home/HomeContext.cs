/*
 * Sets up the home scene's bindings. For each feature, models are bound as singletons, events are
 * bound to command classes, and view types are bound to mediator classes. The groups cover
 * incubator, arena, world, shop, revenge, reinforcement, friends, inbox, quest, package, and the
 * hero and fragment views. After the bindings are mapped, Launch dispatches HomeLaunch, which runs
 * HomeLaunchCmd to open a tutorial view when one is pending.
 */
using Beast.Friends;
using Beast.MVC;
using Beast.Revenge;
using Beast.Shop;
using Beast.World;
using Beast.Quest;
using UnityEngine;
using Beast.Arena;
using Beast.Common;
using Beast.Hero;
using Beast.Inbox;
using Beast.Tutorial;
using Beast.Reinforcement;

namespace Beast.Home
{
    public class HomeContext : Context
    {
        public HomeContext(MonoBehaviour view) : base(view)
        {

        }

        protected override void mapBindings()
        {
            base.mapBindings();

            // Bound as a singleton. StartIncubatorCmd, FinishCmd, ClaimRewardCmd and ClearHintsCmd
            // all inject it.
            injectionBinder.Bind<IncubatorModel>().ToSingleton();

			// Start, Claim and Finish each act on the user's current incubator id. ClearHint
			// expects an int id in the event data, and Finish expects the required gem amount
			// there.
			commandBinder.Bind(IncubatorEvent.Start).To<StartIncubatorCmd>();
			commandBinder.Bind(IncubatorEvent.Claim).To<ClaimRewardCmd>();
			commandBinder.Bind(IncubatorEvent.Finish).To<FinishCmd>();
			commandBinder.Bind(HomeEvent.ClearHint).To<ClearHintsCmd>();
			// HomeLaunch is dispatched from Launch, and its command decides which tutorial view,
			// if any, to create.
			commandBinder.Bind(HomeEvent.HomeLaunch).To<HomeLaunchCmd>();

            mediationBinder.Bind<HomeCommonView>().To<HomeCommonMediator>();
            // HeroFragmentView shows the hero and shard lists. Its mediator injects
            // HeroReinforcementModel and ShardModel, which InitReinforce binds later in this
            // method.
            mediationBinder.Bind<HeroFragmentView>().To<HeroFragmenMediator>();
            mediationBinder.Bind<HomeView>().To<HomeViewMediator>();
            mediationBinder.Bind<IncubatorView>().To<IncubatorViewMediator>();
			mediationBinder.Bind<UserProfileView>().To<UserProfileMediator>();
			mediationBinder.Bind<FlagsView>().To<FlagsMediator>();
			mediationBinder.Bind<ItemsView>().To<ItemsMediator>();
			mediationBinder.Bind<ChangeNameView>().To<ChangeNameMediator>();
			mediationBinder.Bind<TutorialWorldView>().To<TutorialWorldMediator>();
			mediationBinder.Bind<TutorialIncubatorView>().To<TutorialIncubatorMediator>();

			injectionBinder.Bind<ArenaHeroModel>().ToSingleton();
			injectionBinder.Bind<ArenaEquipmentModel>().ToSingleton();
			injectionBinder.Bind<PlayerProfileModel>().ToSingleton();
			injectionBinder.Bind<GlobalRankModel>().ToSingleton();
			injectionBinder.Bind<FriendRankModel>().ToSingleton();
			injectionBinder.Bind<BattleLogModel>().ToSingleton();
			injectionBinder.Bind<RewardModel>().ToSingleton();
			injectionBinder.Bind<ArenaModel>().ToSingleton();
			// IncubatorEnergyModel is bound with the arena models, and its bar view is mapped to
			// IncubatorEnergyBarMediator below.
			injectionBinder.Bind<IncubatorEnergyModel>().ToSingleton();

			commandBinder.Bind(ArenaEvent.ChangeEquipment).To<ArenaChangeEquipmentCmd>();
			commandBinder.Bind(ArenaEvent.ChangeHero).To<ArenaChangeHeroCmd>();
			// ClaimRankReward maps to ClaimArenaRankReward, a command class without the Cmd
			// suffix.
			commandBinder.Bind(ArenaEvent.ClaimRankReward).To<ClaimArenaRankReward>();
			commandBinder.Bind(ArenaEvent.UnlockEquipmentSlot).To<UnlockEquipmentSlotCmd>();
			commandBinder.Bind(ArenaEvent.BattleStart).To<ArenaBattleStartCmd>();
			commandBinder.Bind(ArenaEvent.ViewProfile).To<ViewProfileCmd>();
			commandBinder.Bind(ArenaEvent.ViewFriendRank).To<ViewFriendRankCmd>();
			commandBinder.Bind(ArenaEvent.ViewGlobalRank).To<ViewGlobalRankCmd>();
			commandBinder.Bind(ArenaEvent.BattleStartSuccess).To<ArenaBattleStartSuccessCmd>();

			mediationBinder.Bind<ArenaView>().To<ArenaMediator>();
			mediationBinder.Bind<HeroSelectView>().To<HeroSelectMediator>();
			mediationBinder.Bind<EquipmentSelectView>().To<EquipmentSelectMediator>();
			mediationBinder.Bind<RankView>().To<RankViewMediator>();
			mediationBinder.Bind<PlayerProfileView>().To<PlayerProfileMediator>();
			mediationBinder.Bind<StaticView>().To<StaticViewMediator>();
			mediationBinder.Bind<RewardsView>().To<RewardsMediator>();
			mediationBinder.Bind<IncubatorEnergyBar>().To<IncubatorEnergyBarMediator>();
			mediationBinder.Bind<UIEffectCtrl>().To<UIEffectCtrlMediator>();

			mediationBinder.Bind<WorldEquipmentSelectView>().To<WorldEquipmentSelectViewMediator>();

			injectionBinder.Bind<WorldModel>().ToSingleton();
			injectionBinder.Bind<StageModel>().ToSingleton();
			injectionBinder.Bind<WorldEquipmentModel>().ToSingleton();

			// Unlock, battle start and success, hero and world cooldown finish, friend unlock and
			// equipment change each map to one command.
			commandBinder.Bind(WorldEvent.WorldUnlock).To<WorldUnlockCmd>();
			commandBinder.Bind(WorldEvent.BattleStart).To<BattleStartCmd>();
			commandBinder.Bind(WorldEvent.HeroCDFinish).To<HeroCDFinishCmd>();
			commandBinder.Bind(WorldEvent.WorldCDFinish).To<WorldCDFinishCmd>();
			commandBinder.Bind(WorldEvent.BattleStartSuccess).To<BattleStartSuccessCmd>();
			commandBinder.Bind(WorldEvent.WorldUnlockFriend).To<FacebookFriendRequestCmd>();
			commandBinder.Bind(WorldEvent.ChangeEquipment).To<WorldChangeEquipmentCmd>();

			mediationBinder.Bind<WorldView>().To<WorldViewMediator>();
			mediationBinder.Bind<WorldUnlockView>().To<WorldUnlockViewMediator>();
			mediationBinder.Bind<WorldStagesView>().To<WorldStagesViewMediator>();
			mediationBinder.Bind<WorldReadyView>().To<WorldReadyViewMediator>();
			mediationBinder.Bind<WorldHeroSelectView>().To<WorldHeroSelectViewMediator>();
			mediationBinder.Bind<WorldRewardView>().To<WorldRewardViewMediator>();
			mediationBinder.Bind<WorldTouchView>().To<WorldTouchViewMediator>();

            injectionBinder.Bind<ShopModel>().ToSingleton();

			commandBinder.Bind(ShopEvent.BuyHeart).To<BuyHeartCmd>();
			commandBinder.Bind(ShopEvent.BuyGem).To<BuyGemCmd>();
			commandBinder.Bind(ShopEvent.BuyShard).To<BuyShardCmd>();
			commandBinder.Bind(ShopEvent.RefreshShardShop).To<RefreshShardShopCmd>();
			commandBinder.Bind(ShopEvent.TrackPurchase).To<TrackPurchaseCmd>();

			mediationBinder.Bind<HeartShopView>().To<HeartShopViewMediator>();
			mediationBinder.Bind<GemShopView>().To<GemShopMediator>();
			mediationBinder.Bind<ShardShopView>().To<ShardShopViewMediator>();

            injectionBinder.Bind<RevengeModel>().ToSingleton();

			// Revenge has one model, two commands (ClaimReward and Revenge) and one view.
			commandBinder.Bind(RevengeEvent.ClaimReward).To<ClaimRevengeRewardCmd>();
			commandBinder.Bind(RevengeEvent.Revenge).To<RevengeCmd>();

			mediationBinder.Bind<RevengeView>().To<RevengeViewMediator>();

            // Reinforcement bindings live in InitReinforce, including the HeroDetailView and
            // ShardDetailView mediators that back the popups HeroFragmenMediator asks for.
            InitReinforce();

			// The friend, inbox and quest groups follow the same pattern: a mediator mapping, a
			// singleton model, then their commands.
			mediationBinder.Bind<FriendView>().To<FriendViewMediator>();

			injectionBinder.Bind<FriendModel>().ToSingleton();

			commandBinder.Bind(FriendEvent.ClaimFriendTaskReward).To<ClaimFriendTaskRewardCmd>();
			commandBinder.Bind(FriendEvent.ClaimMileStonesReward).To<ClaimMileStonesRewardCmd>();
			mediationBinder.Bind<FriendHeroView>().To<FriendHeroViewMediator>();

			mediationBinder.Bind<InboxView>().To<InboxViewMediator>();

			injectionBinder.Bind<InboxModel>().ToSingleton();

			// Inbox commands cover claiming one mail, claiming all, reading, fetching the list and
			// setting unread.
			commandBinder.Bind(InboxEvent.Claim).To<ClaimInboxCmd>();
			commandBinder.Bind(InboxEvent.Read).To<ReadMailCmd>();
			commandBinder.Bind(InboxEvent.ClaimAll).To<ClaimAllCmd>();
			commandBinder.Bind(InboxEvent.GetMails).To<GetMailsCmd>();
			commandBinder.Bind(InboxEvent.SetUnread).To<SetUnreadCmd>();

			mediationBinder.Bind<QuestView>().To<QuestViewMediator>();

			injectionBinder.Bind<QuestModel>().ToSingleton();

			// The Quest prefix is needed because Beast.Home declares its own ClaimRewardCmd, which
			// is bound to IncubatorEvent.Claim above.
			commandBinder.Bind(QuestEvent.ClaimReward).To<Quest.ClaimRewardCmd>();


			mediationBinder.Bind<PackageView>().To<PackageMediator>();

            //新的
			mediationBinder.Bind<Hero.HeroView>().To<HeroMediator>();
			// Hero.HeroView and Fragment.FragmentView carry their namespace prefix, while
			// HeroMediator resolves through the Beast.Hero using directive.
			mediationBinder.Bind<Fragment.FragmentView>().To<Fragment.FragmenMediator>();
		}

		/// <summary>
		/// Binds four singleton models (hero, equipment, material, shard), the level-up, evolve and
		/// combine commands, and the detail, upgrade, enhance and result view mediators. It is
		/// called from mapBindings, between the revenge and friend groups.
		/// </summary>
		private void InitReinforce()
		{
			injectionBinder.Bind<HeroReinforcementModel>().ToSingleton();
			injectionBinder.Bind<EquipmentReinforcementModel>().ToSingleton();
			injectionBinder.Bind<MaterialModel>().ToSingleton();
			injectionBinder.Bind<ShardModel>().ToSingleton();

			commandBinder.Bind(EquipmentReinforcementEvent.LevelUp).To<EquipmentLevelUpCmd>();
			commandBinder.Bind(HeroReinforcementEvent.LevelUp).To<HeroLevelUpCmd>();
			commandBinder.Bind(HeroReinforcementEvent.Evolve).To<HeroEvolveCmd>();
			commandBinder.Bind(HeroReinforcementEvent.Combine).To<HeroShardCombineCmd>();

			mediationBinder.Bind<HeroDetailView>().To<HeroDetailViewMediator>();
			mediationBinder.Bind<EquipmentDetailView>().To<EquipmentDetailViewMediator>();
			mediationBinder.Bind<MaterialDetailView>().To<MaterialDetailViewMediator>();
			mediationBinder.Bind<ShardDetailView>().To<ShardDetailViewMediator>();

			mediationBinder.Bind<HeroUpgradeView>().To<HeroUpgradeViewMediator>();
			mediationBinder.Bind<EquipmentUpgadeView>().To<EquipmentUpgradeViewMediator>();

			mediationBinder.Bind<HeroesView>().To<HeroesViewMediator>();
			mediationBinder.Bind<HeroEnhanceView>().To<HeroEnhanceViewMediator>();
			mediationBinder.Bind<HeroLevelUpResultView>().To<HeroLevelUpResultViewMediator>();
			mediationBinder.Bind<HeroReinforceResultView>().To<HeroReinforceResultViewMediator>();
			mediationBinder.Bind<EquipmentLevelUpResultView>().To<EquipmentLevelUpResultViewMediator>();
		}
        /// <summary>
        /// Runs base.Launch first, then dispatches HomeLaunch, which mapBindings bound to
        /// HomeLaunchCmd.
        /// </summary>
        public override void Launch()
        {
            base.Launch();
			dispatcher.Dispatch(HomeEvent.HomeLaunch);
		}

	}
}
