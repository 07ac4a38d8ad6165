/*
 * Sets up the battle scene's dependency-injection context. It registers one shared instance each
 * of the battle models, players and utilities, then maps game, hero, grid, buff, equipment and
 * condition events to the commands that handle them. It also pairs each battle view with its
 * mediator. The base mappings run first so these bindings are added on top of them. Launch then
 * starts the battle by dispatching GameStartupCmd.
 */
using Beast.Battle;
using Beast.Common;
using Beast.Data;
using Beast.Tutorial;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;

namespace Beast.Battle
{
	/// <summary>
	/// Context对象，即战斗场景的主要类
	/// </summary>
	public class BattleContext : global::Beast.MVC.Context
	{
		public BattleContext(MonoBehaviour view) : 
			base(view)
		{
			
		}

		public BattleContext(MonoBehaviour view, ContextStartupFlags flags) : base(view, flags)
		{
		}

		protected override void instantiateCoreComponents ()
		{
			base.instantiateCoreComponents ();
		}

		protected override void mapBindings ()
		{
			base.mapBindings ();

			// Singleton bindings mean every injection of these types in this context gets the same
			// instance. Shared state, such as BuffModel's buff lists, is therefore seen by every
			// command and mediator bound below.
			injectionBinder.Bind<BattleConf> ().ToSingleton ();
			injectionBinder.Bind<EquipmentModel> ().ToSingleton ();
			injectionBinder.Bind<GridModel> ().ToSingleton ();
			injectionBinder.Bind<BattleAssetUtil> ().ToSingleton ();
			injectionBinder.Bind<GameTimer> ().ToSingleton ();
			injectionBinder.Bind<SecondSignal> ().ToSingleton ();
			injectionBinder.Bind<MinisecondSignal> ().ToSingleton ();
			injectionBinder.Bind<BuffModel> ().ToSingleton ();
			injectionBinder.Bind<SkillModel> ().ToSingleton ();
            injectionBinder.Bind<SelfPlayer>().ToSingleton();
            injectionBinder.Bind<RobotPlayer>().ToSingleton();

            injectionBinder.Bind<TargetModel>().ToSingleton();
            injectionBinder.Bind<AttackLimitModel>().ToSingleton();

            //bind command events
			commandBinder.Bind (GameEvent.GameStartupCmd).To<GameStartupCmd> ();
			commandBinder.Bind (GameEvent.GameShutdownCmd).To<GameShutdownCmd> ();
			commandBinder.Bind (GameEvent.GameStartCmd).To<GameStartCmd> ();
			commandBinder.Bind (GameEvent.GamePauseCmd).To<GamePauseCmd> ();
			commandBinder.Bind (GameEvent.GameResumeCmd).To<GameResumeCmd> ();
			commandBinder.Bind (GameEvent.GameOverCmd).To<GameOverCmd> ();
            // GameOverCmd is reached from three events: the explicit GameOverCmd event, all heroes
            // dying, and target completion.
            commandBinder.Bind(HeroEvent.AllDie).To<GameOverCmd>();
            commandBinder.Bind(TargetEvent.OnFinish).To<GameOverCmd>();

            commandBinder.Bind (GridEvent.Kill).To<CellKillCmd> ();
			commandBinder.Bind (EquipmentEvent.Run).To<EquipmentRunCmd> ();
			commandBinder.Bind (HeroEvent.SkillReady).To<SkillOnReadyCmd> ();
			commandBinder.Bind (HeroEvent.Apply).To<HeroDataTransformCmd> ();
			commandBinder.Bind (HeroEvent.GoFight).To<HeroGoFightCmd> ();
			commandBinder.Bind (HeroEvent.Die).To<HeroDieCmd> ();
			commandBinder.Bind (CommonEvent.Condition).To<CondUpdateCmd> ();
			commandBinder.Bind (BuffEvent.Create).To<BuffCreateCmd> ();
			commandBinder.Bind (BuffEvent.Effect).To<BuffEffectCmd> ();

			mediationBinder.Bind<GUIView> ().ToMediator<GUIMediator> ();
			mediationBinder.Bind<VSHeroView> ().ToMediator<VSHeroMediator> ();
			mediationBinder.Bind<BattlePauseView> ().To<BattlePauseMediator> ();
			mediationBinder.Bind<EquipmentView> ().To<EquipmentMediator> ();

            mediationBinder.Bind<TargetView>().To<TargetMediator>();
            mediationBinder.Bind<LimitView>().To<LimitMediator>();
            
            mediationBinder.Bind<BossView>().To<BossMeditor>();

            //表现层
            mediationBinder.Bind<BuffView>().ToMediator<BuffMediator>();
            mediationBinder.Bind<SkillView>().ToMediator<SkillMediator>();
            mediationBinder.Bind<GridView>().ToMediator<GridMediator>();

            //新手引导
            mediationBinder.Bind<TutorialBattleView>().To<TutorialBattleMediator>();

        }

		public override void Launch ()
		{
			base.Launch ();
            // This is the first command the context dispatches itself, sent only after base.Launch
            // has returned.
            dispatcher.Dispatch(GameEvent.GameStartupCmd);
        }


    }
}
