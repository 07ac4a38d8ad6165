/*
 * Prepares a battle before it starts. InitData fills the battle model, grid, equipment and
 * play-type goals, and uses a fixed hero pair and board for the tutorial battle. PreLoadCoreRes
 * then registers cell, skill, buff and equipment effect prefabs with BattleAssetUtil, and LoadUI
 * adds the view for the play type. InitData must run first, because the preload reads the heroes
 * and equipment set up there and LoadUI reads the playType it sets. GameStartup is dispatched once
 * preloading is done, and GameStartCmd follows two seconds later.
 */
using System.Linq;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using mg;
using Beast.MVC;
using Beast.Common;
using Beast.Data;
using strange.extensions.dispatcher.api;
using System.IO;
using Beast.Tutorial;

namespace Beast.Battle
{
    public class GameStartupCmd : Command
    {
        [Inject] public EquipmentModel battleEquipmentModel { get; set; }

        [Inject] public GridModel gridModel { get; set; }

        [Inject] public CfgService conf { get; set; }

        [Inject] public BattleConf bconf { get; set; }

        [Inject] public BattleModel battleModel { get; set; }

        [Inject] public BattleAssetUtil assets { get; set; }

        [Inject] public AttackLimitModel limitModel { get; set; }

        [Inject] public TargetModel targetModel { get; set; }
        [Inject] public TutorialModel tutorialModel { get; set; }

        public override void Execute()
        {
            InitData();
            PreLoadCoreRes();
            LoadUI();
        }

        void TestData()
        {
			battleModel.self.heroes[0].hero.itemId = 20016;
			battleModel.self.heroes[0].hero.atk = 10;
			battleModel.self.heroes[0].hero.hp = 100000;
        }
		void InitData(){
			// The tutorial battle replaces both sides with one hero each and uses a fixed 6 by 7
			// board.
			if (tutorialModel.HasTBattle())
			{
				battleModel.battleType = Common.BattleType.Arena;

				battleModel.opponent.profile = new VoUserProfile()
				{
					name = "Tutorial",
					flag = 40001
				};

				battleModel.opponent.arena = new VoUserArena()
				{
					apm = 0
				};

				battleModel.opponent.heroes = new List<DataBattleHero>()
				{
					new DataBattleHero()
					{
						pos = 1,
						hero = new VoUserHero()
						{
							id = 1,
							atk = 1,
							itemId = 20001,
							icon = "hero_icon_001",
							hp = 300
						}
					}
				};

				battleModel.self.profile = new VoUserProfile()
				{
					name = "Self",
					flag = 40001
				};

				battleModel.self.arena = new VoUserArena()
				{
					apm = 0
				};
				battleModel.self.heroes = new List<DataBattleHero>()
				{
					new DataBattleHero()
					{
						pos = 1,
						hero = new VoUserHero()
						{
							id = 2,
							itemId = 20001,
							icon = "hero_icon_001",
							atk = 12,
							hp = 10000
						}
					}
				};

				gridModel.Install(new int[,] {
					{8,4,2,4,2,4,16},
					{2,16,2,8,4,8,2},
					{2,4,16,2,4,2,8},
					{8,16,2,8,16,4,8},
					{4,16,8,2,16,2,16},
					{8,8,2,4,8,16,4}
				});

				// GameShutdownCmd checks this id to send the player to the Cartoon scene after the
				// battle.
				battleModel.battleId = GlobalConf.BATTLE_HAS_TUTORIAL;
			}
			else
			{
				gridModel.Install();
			}

			battleEquipmentModel.Install();
			battleModel.Start();

			if (battleModel.battleType == BattleType.World)
			{
				// World battles take their time limit, play type, boss flag and goals from the
				// TbStage row whose id is stageId, and that row must exist.
				var stageConf = conf.sheets.TbStage.Find (x=>x.id == battleModel.stageId); 
				var type =stageConf.playId;
				var limit = stageConf.stageTimeLimit;
				var goal = stageConf.goalId;

				battleModel.timeFull = limit;

				battleModel.playType = stageConf.playId;
			
				battleModel.isBossStage = stageConf.mark > 1;
			
				// The stage goalId selects which limitation or target rows feed the limit and
				// target models. Only World battles set playType here.
				if (type == BattlePlayType.Limit)
				{
					conf.sheets.TbLimitation.FindAll (x=>x.goalId == goal).ForEach (x=>limitModel.Add(x));

				}

				if (type == BattlePlayType.Target)
				{
					conf.sheets.TbTarget.FindAll (x=>x.goalId == goal).ForEach (x=>targetModel.Add(x));
				}
			}
			else
			{
				// Other battle types get the global time limit and keep whatever playType they
				// already had.
				battleModel.timeFull = GlobalConf.BATTLE_TIME_SEC_LIMIT;
			}
		}

        void LoadUI()
        {
            // Target and Limit views go under UIBehand with unit scale and zero local position.
            // Each is named after its prefab path with the folder stripped, e.g. TargetView.
            if (battleModel.playType == Beast.Common.BattlePlayType.Target)
            {
                var go = GameObject.Instantiate(Resources.Load<GameObject>("UI/TargetView"));
                go.name = Path.GetFileNameWithoutExtension("UI/TargetView");
                go.transform.SetParent(GameObject.Find("UIBehand").transform);
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
            }
            else if (battleModel.playType == Beast.Common.BattlePlayType.Limit)
            {
                var go = GameObject.Instantiate(Resources.Load<GameObject>("UI/LimitView"));
                go.name = Path.GetFileNameWithoutExtension("UI/LimitView");
                go.transform.SetParent(GameObject.Find("UIBehand").transform);
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
            }

			if (tutorialModel.HasTBattle())
			{
				// The tutorial overlay is parented to BattleRoot without its transform being
				// reset.
				var go = GameObject.Instantiate(Resources.Load<GameObject>("UI/TutorialBattleView"));
				go.name = Path.GetFileNameWithoutExtension("UI/TutorialBattleView");
				go.transform.SetParent(GameObject.Find("BattleRoot").transform);
			}

        }

        void PreLoadCoreRes()
        {
            PreLoadCellRes();
            PreLoadHeroSkillRes(battleModel.self.heroes.ConvertAll(x => x.hero), true);
            PreLoadHeroSkillRes(battleModel.opponent.heroes.ConvertAll(x => x.hero), false);
            PreLoadEquipmentRes();

            dispatcher.Dispatch(GameEvent.GameStartup);
            // The tween animates a throwaway float from 0 to 1 over 2 seconds only to delay
            // GameStartCmd. DOTween.PauseAll also pauses this delay.
            var __ = 0F;
            DOTween.To(() => __, x => __ = x, 1F, 2F).OnComplete(() =>
           {
               dispatcher.Dispatch(GameEvent.GameStartCmd);
           });
        }

        void PreLoadCellRes()
        {
            // Effects pair with cellValues by index, so only the first seven values get one. For
            // example, i = 3 pairs bead_effect_disappear_004 with 16 and preloads 10, while i = 4
            // pairs bead_effect_disappear_006 with 32 and preloads 1.
            string[] disappearEffects = { "bead_effect_disappear_001", "bead_effect_disappear_002", "bead_effect_disappear_003", "bead_effect_disappear_004", "bead_effect_disappear_006", "bead_effect_disappear_005", "bead_effect_disappear_007" };
            var cellValues = new List<int>() { 2, 4, 8, 16, 32, 64, 128, 256, 512, 1024 };

            // Each cell prefab loads from cell/ plus its value and is registered under the value
            // as a string, e.g. key "64", with count 20 and preload 10.
            cellValues.ForEach(x => assets.Add(x.ToString(), Resources.Load<GameObject>("cell/" + x), count: 20, preload: 10));

            for (int i = 0; i < disappearEffects.Length; i++)
            {
                string effectName = disappearEffects[i];

                int x = cellValues[i];

                assets.Add(effectName, Resources.Load<GameObject>("effect/" + effectName), count: 20, preload: x < 32 ? 10 : 1);
            }
        }

        void LoadEffect(int buffId)
        {
            // -1 marks an empty buff slot.
            if (buffId != -1)
            {
                // The buff row is found by id. Each non-empty asset name loads from effect/ and is
                // registered under the bare name, so effect/x is keyed x.
                var buff = bconf.Buff.Find(x => x.id == buffId);

                new List<string>() { buff.assetMain, buff.assetEffect, buff.assetFlight }
                .FindAll(x => !string.IsNullOrEmpty(x)).ConvertAll(x => "effect/" + x)
                .ForEach(x => assets.Add(Path.GetFileName(x), Resources.Load<GameObject>(x), count: 5, preload: 5));
            }
        }

        void PreLoadEquipmentRes()
        {
            // Every equipment config adds its buff effects and its start, directivity and change
            // effects, each keyed by its asset name.
            var confs = battleEquipmentModel.confs;

            //装备内特效
            confs.ForEach(x => x.buffIdGroup.ToList().ForEach(LoadEffect));

            //出击特效
            confs.ForEach(x => assets.Add(x.effectStart, Resources.Load<GameObject>("effect/" + x.effectStart), count: 4, preload: 1));

            //指向特效
            confs.ForEach(x => assets.Add(x.effectDirectivity, Resources.Load<GameObject>("effect/" + x.effectDirectivity), count: 10, preload: 5));

            //替换攻击特效
            confs.ForEach(x => assets.Add(x.effectChange, Resources.Load<GameObject>("effect/" + x.effectChange), count: 10, preload: 10));
        }

        void PreLoadHeroSkillRes(List<VoUserHero> heroes, bool isSelf)
        {
            var skills = new List<Skill>();

            // Self heroes and arena opponents use hero skills. In other battle types the opponent
            // heroes are monsters.
            if (battleModel.battleType == BattleType.Arena || isSelf)
            {
                heroes.ForEach(x =>
                {
                    var hero = conf.sheets.TbHero.Find(y => y.id == x.itemId);

                    // Both skills are chosen at the level equal to the hero's evolveCount. Find
                    // gives null when no row matches, and the loop below skips those.
                    var skill1 = bconf.Skill.Find(y => y.id == hero.skillId1 && y.skillLevel == x.evolveCount);

                    var skill2 = bconf.Skill.Find(y => y.id == hero.skillId2 && y.skillLevel == x.evolveCount);

                    skills.Add(skill1);
                    skills.Add(skill2);
                });
            }
            else
            {
                heroes.ForEach(x =>
                {
                    // Monster heroes carry the negated monster id, so hero id -5 looks up monster
                    // 5.
                    var monster = conf.sheets.TbMonster.Find(y => y.id == x.id * -1);
                    var skill = bconf.Skill.Find(y => y.id == monster.skillId);
                    skills.Add(skill);
                });
            }

            skills.ForEach(x =>
            {
                if (x == null) return;

                // Skill buffs are preloaded through LoadEffect, just like equipment buffs.
                x.buffIdGroup.ToList().ForEach(LoadEffect);

                if (!string.IsNullOrEmpty(x.effectsSkillNumber))
                {
                    assets.Add(x.effectsSkillNumber, Resources.Load<GameObject>("effect/" + x.effectsSkillNumber), count: 10, preload: 1);
                }

            });
        }
    }
}
