/*
 * Answers world and stage questions from the config tables and the user's world records, and sends
 * world requests to the server. The requests unlock a world, finish its unlock cooldown, start a
 * battle, finish a hero cooldown, add energy and send friend requests. Each request that has a
 * handler checks Success on the reply and dispatches a matching success or failed WorldEvent,
 * adding a notification on failure. A successful battle start stores the returned id in the static
 * BattleId. WorldPos and the world hero id are kept on GlobalModel.
 */
using UnityEngine;
using System.Collections.Generic;
using Beast.MVC;
using System;
using Beast.Utils;
using LitJson;
using strange.extensions.injector.api;
using Beast.Common;
using Beast.i18n;
using Beast.Data;

namespace Beast.World
{
    public class DataBattleStart
    {
        public int stageId;
        public int heroId;
        /// <summary>
        /// -1 means no assist hero; only values of 0 or more are sent.
        /// </summary>
        public int assistHeroId = -1;
    }

    public class WorldModel : HttpModel
    {
        public const int STATUS_WORLD_OPEN = 1;
        public const int STATUS_WORLD_CLOSE = 0;
        /// <summary>
        /// OPEN and CLOSE are compared with the config open flag, while the LOCK to COMPLETED
        /// values describe a user world's status, so values repeat across the two groups.
        /// </summary>
        public const int STATUS_WORLD_LOCK = 0;
        public const int STATUS_WORLD_UNLOCKING = 1;
        public const int STATUS_WORLD_UNLOCKED = 2;
        public const int STATUS_WORLD_COMPLETED = 3;

        public const int STATUS_STAGE_UNCOMPLETE = 0;
        public const int STATUS_STAGE_COMPLETED = 1;

        /// <summary>
        /// Static, so every WorldModel instance and any reader of WorldModel.BattleId sees the last
        /// battle id returned.
        /// </summary>
        public static int BattleId = 0;

        public WorldModel()
        {

        }

        [Inject]
        public UserModel userModel { get; set; }

        [Inject]
        public GlobalModel globalModel { get; set; }

        public int WorldPos//世界中选择的装备，英雄位置
        {
            get { return globalModel.WorldPos; }
            set { globalModel.WorldPos = value; }
        }

        public int SelectWorldId { get; set; }//角色中当前选择的世界

        /// <summary>
        /// 所有的世界配置
        /// </summary>
        /// <returns></returns>
        public List<XlsWorld> Worlds()
        {
            return CfgService._sheets.TbWorld;
        }

        /// <summary>
        /// 返回指定世界下所有关卡配置
        /// </summary>
        /// <param name="worldId"></param>
        /// <returns></returns>
        public List<XlsStage> WorldStages(int worldId)
        {
            List<XlsStage> stages = new List<XlsStage>();
            // Stages follow the order of the world-stage rows, and rows whose stage has no config
            // are dropped.
            List<XlsWorldStage> worldStages = CfgService._sheets.TbWorldStage.FindAll(x => x.worldId == worldId);
            worldStages.ForEach(worldStage =>
            {
                XlsStage stage = CfgService._sheets.TbStage.Find(x => x.id == worldStage.stageId);
                if (stage != null)
                {
                    stages.Add(stage);
                }
            });

            return stages;
        }

        public List<XlsStage> Stages(int stageId)
        {
            // Returns every stage row with this id, so the list is empty when there is none.
            return CfgService._sheets.TbStage.FindAll(x => x.id == stageId);
        }

        /// <summary>
        /// 获取指定用户世界数据
        /// </summary>
        /// <param name="worldId"></param>
        /// <returns></returns>
        public VoUserWorld UserWorld(int worldId)
        {
            return userModel.worlds.Find(x => x.worldId == worldId);
        }

        /// <summary>
        /// 获取世界下指定关卡的用户数据
        /// </summary>
        /// <param name="worldId"></param>
        /// <returns></returns>
        public List<VoUserStage> UserStages(int worldId)
        {
            VoUserWorld userWorld = userModel.worlds.Find(x => x.worldId == worldId);
            // Returns null when the user has no record for the world, not an empty list.
            return userWorld == null ? null : userWorld.stages;
        }

        /// <summary>
        /// 判断世界是否开启
        /// </summary>
        /// <param name="worldId"></param>
        /// <returns></returns>
        public bool IsOpen(int worldId)
        {
            // World 1 is always open. For later worlds, a record for the previous world decides:
            // it must be COMPLETED. For world 3 with world 2 at status 2, the answer is false.
            // Without a previous record, the config open flag decides.
            if(worldId == 1)
            {
                return true; //第一个世界默认开启，可以进入关卡。
            }

            VoUserWorld preUserWorld = userModel.worlds.Find(x => x.worldId == worldId - 1);
            if (preUserWorld == null)
            {
                return Worlds().Of(worldId).open == STATUS_WORLD_OPEN;
            }
            else
            {
                return preUserWorld.status == STATUS_WORLD_COMPLETED;
            }
        }

        public bool IsLock(int worldId)
        {
            // Reads only the config unlock time, so the answer is the same whatever the user's
            // progress.
            return Worlds().Of(worldId).unlockTime > 0;
        }

        public bool IsComplete(VoUserStage userStage)
        {
            return userStage == null ? false : userStage.status == STATUS_STAGE_COMPLETED;
        }

        /// <summary>
        /// 解锁场景验证
        /// </summary>
        /// <param name="worldId"></param>
        /// <returns></returns>
        public bool UnLockVerify(int worldId)
        {
            // Delegates to IsOpen, so unlocking needs the same condition as entering.
            return IsOpen(worldId);
        }

        /// <summary>
        /// 开始解锁
        /// </summary>
        /// <param name="worldId"></param>
        public void WorldUnlock(int worldId)
        {
            WWWForm form = new WWWForm();
            form.Add("world_id", worldId);

            http.Post("08001", form).Success(OnWorldUnlockSuccess);
        }

        public void OnWorldUnlockSuccess(JsonData res)
        {
            if (Success(res))
            {
                Debug.Log("World Unlock success.");
                dispatcher.Dispatch(WorldEvent.WorldUnlockSuccess);
            }
            else
            {
                Debug.LogWarning("World Unlock failed!!!");
                dispatcher.Dispatch(GlobalEvent.Notification, "World unlock failed.");
                dispatcher.Dispatch(WorldEvent.WorldUnlockFailed);
            }
        }

        /// <summary>
        /// 世界解锁CD结束验证
        /// </summary>
        /// <returns></returns>
        public bool WorldCDFinishVerify(int worldId)
        {
            // Expects the user to have a record for worldId; a null record makes the next line
            // throw.
            VoUserWorld userWorld = userModel.worlds.Find(x => x.worldId == worldId);

            XlsWorld xlsWorld = CfgService._sheets.TbWorld.Of(worldId);
            // Gems needed are the remaining seconds divided by unlockTimeProportion, rounded up:
            // 100 seconds with a proportion of 30 gives 3.33, which needs 4 gems.
            return userModel.gem.amount >= Mathf.Ceil((float)userWorld.endAt.Offset().TotalSeconds / xlsWorld.unlockTimeProportion);
        }

        public void WorldCDFinish(int worldId)
        {
            WWWForm form = new WWWForm();
            form.Add("world_id", worldId);

            http.Post("08005", form).Success(OnWorldCDFinishSuccess);
        }

        public void OnWorldCDFinishSuccess(JsonData res)
        {
            if (Success(res))
            {
                dispatcher.Dispatch(WorldEvent.WorldCDFinishSuccess);
            }
            else
            {
                dispatcher.Dispatch(WorldEvent.WorldCDFinishFailed);
                dispatcher.Dispatch(GlobalEvent.Notification, "Unlock complete failed.");
            }
        }

        /* ======================================================================= */

        /// <summary>
        /// 战斗开始
        /// </summary>
        /// <param name="data"></param>
        public void BattleStart(DataBattleStart data)
        {
            WWWForm form = new WWWForm();
            form.Add("stage_id", data.stageId);

            form.Add("hero_id", data.heroId);
            if (data.assistHeroId >= 0)// 协战英雄
                form.Add("assist_hero_id", data.assistHeroId);

            // The hero id is stored before the request goes out, so it is already set even if the
            // battle start fails.
            globalModel.WorldHeroId = data.heroId;//冒险中友情支援英雄。进入战斗时再设置。

            http.Post("08002", form).Success(OnBattleStartSuccess);
        }

        public void OnBattleStartSuccess(JsonData res)
        {
            if (Success(res))
            {
                Debug.Log("Battle start success!!");
                // The battle id comes from the battleId field of ResDisplay(res) and is cast to
                // int through LitJson's JsonData conversion.
                BattleId = (int)ResDisplay(res)["battleId"];
                dispatcher.Dispatch(WorldEvent.BattleStartSuccess);
            }
            else
            {
                Debug.LogWarning("Battle start failed");
                dispatcher.Dispatch(WorldEvent.BattleStartFailed);
                dispatcher.Dispatch(GlobalEvent.Notification, "World battle start failed.");
            }
        }

        /* =========================================== CD ================================== */

        /// <summary>
        /// CD结束验证
        /// </summary>
        /// <param name="heroId"></param>
        /// <returns></returns>
        public bool HeroCDVerity(int heroId)
        {
            // Expects a cooldown record for heroId.
            VoUserHeroCD userHeroCD = userModel.worldCDHeroes.Find(x => x.heroId == heroId);

            int value = CfgService._sheets.TbConfig.Find(x => x.key == "EGG_WORLD_HERO_GEM_CD").value;

            // Uses the same rounded-up gem formula as StageModel.CostNum and is true when the gem
            // balance covers it.
            return userModel.gem.amount >= Mathf.CeilToInt((float)userHeroCD.endAt.Offset().TotalSeconds / value);
        }

        /// <summary>
        /// 英雄CD结束
        /// </summary>
        /// <param name="heroId"></param>
        public void HeroCDFinish(int heroId)
        {
            WWWForm form = new WWWForm();
            form.Add("hero_id", heroId);

            http.Post("08004", form).Success(OnHeroCDFinishSuccess);
        }

        public void OnHeroCDFinishSuccess(JsonData res)
        {
            if (Success(res))
            {
                dispatcher.Dispatch(WorldEvent.HeroCDFinishSuccess);
            }
            else
            {
                dispatcher.Dispatch(WorldEvent.HeroCDFinishFailed);
                dispatcher.Dispatch(GlobalEvent.Notification, "Hero CD complete failed.");
            }
        }

        /* =============================== 取得具体数据 =========================== */

        public string HeroPicture(int shardId)
        {
            XlsShard shard = CfgService._sheets.TbShard.Of(shardId);
            if (shard != null)
            {
                XlsHero hero = CfgService._sheets.TbHero.Of(shard.heroUid);
                if (hero != null)
                {
                    // Maps a shard to its hero and then to the sprite; the result is an empty
                    // string when the shard or the hero is missing.
                    return Res.HeroSprite(hero.id);
                }
            }

            return string.Empty;
        }

        public int Star(int shardId)
        {
            XlsShard shard = CfgService._sheets.TbShard.Of(shardId);
            if (shard != null)
            {
                return CfgService._sheets.TbShard.Of(shardId).star;
            }

            // -1 means the shard id has no config.
            return -1;
        }

        public TimeSpan CD(string endAt)
        {
            return endAt.Offset();
        }

        public string CostDisplayPicture(int id)
        {
            int costId = CfgService._sheets.TbWorld.Of(id).unlockObject;
            // Reads the world's unlock currency id, then that currency's picture; both rows must
            // exist.
            return CfgService._sheets.TbCurrency.Find(x => x.id == costId).pictureNumber;
        }

        public int CostNum(int worldId, float totoalSecond)
        {
            XlsWorld xlsWorld = CfgService._sheets.TbWorld.Of(worldId);
            // The seconds come from the caller, for example CD(endAt).TotalSeconds; 90 seconds
            // with a proportion of 40 gives 2.25, rounded up to 3.
            return Mathf.CeilToInt(totoalSecond / xlsWorld.unlockTimeProportion);
        }

        public bool IsCDComplete(string endAt)
        {
            return endAt.Expired();
        }

        /* ========================================================= 闯关记录 ================================================== */

        [Inject]
        public PlayerPrefsHelper playerPrefsHelper { get; set; }

        //增加体力,测试使用
        public void AddEnergy()
        {
            WWWForm form = new WWWForm();
            // Sends the stored token and a fixed amount of 10.
            form.Add("token", playerPrefsHelper.token);
            form.Add("energy", 10);

            // No reply handler is attached, so neither this post nor the friend request dispatches
            // an event.
            http.Post("00006", form);
        }

        public void FacebookFriendRequest(DataFacebookFriendRequest data)
        {
            WWWForm form = new WWWForm();
            form.Add("facebook_id", data.facebookIds);
            form.Add("world_id", data.worldId);

            http.Post("08006", form);
        }
    }
}
