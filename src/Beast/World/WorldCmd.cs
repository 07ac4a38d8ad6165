/*
 * Commands for the world screen, each run when its event is dispatched, and most pass the event
 * data on to WorldModel or WorldEquipmentModel. BattleStartSuccessCmd fills BattleModel with the
 * player's side and the selected stage's monsters, then requests the Battle scene. The cooldown
 * and unlock commands check the model first and dispatch a notification instead of acting when the
 * check fails.
 */
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;

using Beast.Common;
using Beast.Data;
using Beast.MVC;
using Beast.i18n;

namespace Beast.World
{
    public class BattleStartCmd : Command
    {
        [Inject]
        public WorldModel model { get; set; }

        public override void Execute()
        {
            model.BattleStart(evt.data as DataBattleStart);
        }
    }

    public class BattleStartSuccessCmd : Command
    {
        [Inject]
        public GlobalModel global { get; set; }

        [Inject]
        public StageModel readyModel { get; set; }

        [Inject]
        public BattleModel battleModel { get; set; }

        [Inject]
        public UserModel user { get; set; }


        public override void Execute()
        {
            battleModel.battleType = BattleType.World;

            battleModel.self.profile = user.profile;
            battleModel.self.arena = user.arena;
            // The player's hero takes position 1, and the optional friend hero takes position 2.
            battleModel.self.heroes = new System.Collections.Generic.List<DataBattleHero>
            {
                new DataBattleHero { pos = 1, hero = readyModel.Hero }
            };
            if (readyModel.friendHero != null)
            {
                battleModel.self.heroes.Add(new DataBattleHero { pos = 2, hero = readyModel.friendHero });
            }

            // Each stage monster becomes an opponent hero at positions 1 to n in list order, with
            // its id negated; for example, monster 7 becomes hero -7.
            var battleHeroes = new System.Collections.Generic.List<DataBattleHero>();
            var monsters = readyModel.StageMonsters();
            for (int i = 0; i < monsters.Count; i++)
            {
                var battleHero = new DataBattleHero();
                var hero = new VoUserHero();
                var mon = monsters[i];
                hero.id = -mon.id;
                hero.hp = mon.hp;
                hero.atk = mon.atk;
                hero.icon = mon.iconNumber;
                // Each monster carries exactly one skill.
                hero.skills = new[] { mon.skillId };
                hero.itemId = mon.heroId;
                battleHero.hero = hero;
                battleHero.pos = i + 1;
                battleHeroes.Add(battleHero);
            }

            // The opponent gets an empty profile, and its arena carries only the stage's monster
            // apm.
            battleModel.opponent.profile = new VoUserProfile();
            battleModel.opponent.arena = new VoUserArena { apm = readyModel.Stage.monsterApm };
            battleModel.opponent.heroes = battleHeroes;
            battleModel.stageId = readyModel.StageId;
            battleModel.worldId = global.PlayWorldId;

            // Dispatched last, after every battle field has been set.
            dispatcher.Dispatch(GlobalEvent.LoadScene, "Battle");
        }
    }

    public class DataFacebookFriendRequest
    {
        public string facebookIds;
        public int worldId;
    }

    public class FacebookFriendRequestCmd : Command
    {
        [Inject]
        public WorldModel model { get; set; }

        public override void Execute()
        {
            model.FacebookFriendRequest(evt.data as DataFacebookFriendRequest);
        }
    }

    public class HeroCDFinishCmd : Command
    {
        [Inject]
        public WorldModel model { get; set; }

        public override void Execute()
        {
            // The event data must be a boxed int hero id, or the cast throws.
            int heroId = (int)evt.data;
            if (model.HeroCDVerity(heroId))
            {
                model.HeroCDFinish(heroId);
            }
            else
            {
                // A failed check shows a one-button notice whose callback is empty, so dismissing
                // it does nothing more.
                dispatcher.Dispatch(GlobalEvent.Notification, new NSBody
                {
                    style = NSStyle.One | NSStyle.UICard | NSStyle.UIDiamond,
                    content = I18nExtension.i18n("popup.diamond.lack.together"),
                    callback = (s) =>
                    {
                    }
                });
            }
        }
    }

    public class WorldCDFinishCmd : Command
    {
        [Inject]
        public WorldModel model { get; set; }

        public override void Execute()
        {
            int worldId = (int)evt.data;
            if (model.WorldCDFinishVerify(worldId))
            {
                model.WorldCDFinish(worldId);
            }
            else
            {
                dispatcher.Dispatch(GlobalEvent.Notification, new NSBody
                {
                    style = NSStyle.One | NSStyle.UICard | NSStyle.UIDiamond,
                    content = I18nExtension.i18n("popup.diamond.lack.together"),
                    callback = (s) =>
                    {
                    }
                });
            }
        }
    }

    public class ChangeEquipmentData
    {
        public int pos;
        public int equipmentId;
    }

    public class WorldChangeEquipmentCmd : Command
    {
        [Inject]
        public WorldEquipmentModel model { get; set; }

        public override void Execute()
        {
            var data = evt.data as ChangeEquipmentData;
            // An equipmentId of 0 or less calls the one-argument Change with only the slot.
            if (data.equipmentId <= 0)
            {
                model.Change(data.pos);
            }
            else
            {
                model.Change(data.pos, data.equipmentId);
            }
        }
    }

    public class WorldUnlockCmd : Command
    {
        [Inject]
        public WorldModel model { get; set; }

        public override void Execute()
        {
            int worldId = (int)evt.data;
            if (model.UnLockVerify(worldId))
            {
                model.WorldUnlock(worldId);
            }
            else
            {
                // Here the notification data is the localized string alone rather than an NSBody.
                dispatcher.Dispatch(GlobalEvent.Notification, I18nExtension.i18n("popup.world.passed.together"));
            }
        }
    }
}
