/*
 * Fills the world page: one world per page of the pagination, ordered by TbWorld.order, with its
 * neighbours beside it and the world's play mode as the target. A tapped world opens its stages
 * (over the world's rewards) when the player may play it, its unlock countdown while it is
 * unlocking, and otherwise asks to unlock it (WorldUnlockCmd checks that the previous world is
 * passed), then opens the countdown or the stages. The world content hides
 * while a world popup is open and comes back on ShowWorldContent.
 */
using System.Collections.Generic;
using System.Linq;
using Beast.Common;
using Beast.Data;
using Beast.MVC;

namespace Beast.World
{
    public class WorldViewMediator : Mediator
    {
        [Inject]
        public WorldView view { get; set; }

        [Inject]
        public WorldModel worldModel { get; set; }

        [Inject]
        public GlobalModel globalModel { get; set; }

        List<object> datas = new List<object>();

        public override void OnRegister()
        {
            base.OnRegister();
            view.worlds.OnValueChange += OnPage;
            dispatcher.AddListener(WorldEvent.ShowWorldContent, ShowContent);
            dispatcher.AddListener(WorldEvent.WorldUnlockSuccess, OnUnlocked);
            dispatcher.AddListener(GlobalEvent.UserUpdateWorlds, Refresh);
            dispatcher.AddListener(GlobalEvent.WorldJumpNext, view.worlds.JumpNext);
            dispatcher.AddListener(GlobalEvent.WorldJumpPre, view.worlds.JumpPrev);
            Refresh();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            view.worlds.OnValueChange -= OnPage;
            dispatcher.RemoveListener(WorldEvent.ShowWorldContent, ShowContent);
            dispatcher.RemoveListener(WorldEvent.WorldUnlockSuccess, OnUnlocked);
            dispatcher.RemoveListener(GlobalEvent.UserUpdateWorlds, Refresh);
            dispatcher.RemoveListener(GlobalEvent.WorldJumpNext, view.worlds.JumpNext);
            dispatcher.RemoveListener(GlobalEvent.WorldJumpPre, view.worlds.JumpPrev);
        }

        void Refresh()
        {
            int start = 1, pos = 0;
            datas = new List<object>();
            foreach (var world in worldModel.Worlds().OrderBy(x => x.order))
            {
                var data = WorldData(world, start);
                start = data.endStage + 1;
                // Opens on the world last played, else on the furthest world the player may play.
                if (world.id == globalModel.PlayWorldId || (globalModel.PlayWorldId <= 0 && !data.isLock))
                    pos = datas.Count;
                datas.Add(data);
            }
            if (datas.Count > 0) view.SetWorlds(datas, pos);
        }

        DataWorldItemRender WorldData(XlsWorld world, int start)
        {
            var userWorld = worldModel.UserWorld(world.id);
            var stages = worldModel.WorldStages(world.id);
            var play = CfgService._sheets.TbPlay.Find(x => x.id == world.playId);
            int status = userWorld == null ? WorldModel.STATUS_WORLD_LOCK : userWorld.status;
            return new DataWorldItemRender
            {
                id = world.id,
                name = world.name,
                targetName = play == null ? "" : play.name,
                icon = world.pictureNumber,
                quality = world.quality,
                startStage = start,
                endStage = start + stages.Count - 1,
                status = status,
                isComplete = status == WorldModel.STATUS_WORLD_COMPLETED,
                totalStarNum = stages.Count * 3,
                currentStarNum = userWorld == null || userWorld.stages == null ? 0 : userWorld.stages.Sum(x => x.star),
                isLock = !Playable(world.id, status),
                onSelect = OnSelect
            };
        }

        /// <summary>Unlocked by the player, or open with no unlock time to wait.</summary>
        bool Playable(int worldId, int status)
        {
            return status >= WorldModel.STATUS_WORLD_UNLOCKED || (!worldModel.IsLock(worldId) && worldModel.IsOpen(worldId));
        }

        void OnPage(int page)
        {
            if (page < 0 || page >= datas.Count) return;
            view.SetPreWorld(page > 0 ? datas[page - 1] : null);
            view.SetNextWorld(page + 1 < datas.Count ? datas[page + 1] : null);
            view.SetTarget((datas[page] as DataWorldItemRender).targetName);
        }

        void OnSelect(DataWorldItemRender data)
        {
            worldModel.SelectWorldId = data.id;
            if (!data.isLock)
            {
                OpenStages();
            }
            else if (data.status == WorldModel.STATUS_WORLD_UNLOCKING)
            {
                Popup(UIRes.WorldUnlockView);
            }
            else
            {
                dispatcher.Dispatch(WorldEvent.WorldUnlock, data.id);
            }
        }

        /// <summary>An unlocked world counts down first, unless it has no unlock time.</summary>
        void OnUnlocked()
        {
            var userWorld = worldModel.UserWorld(worldModel.SelectWorldId);
            if (userWorld != null && userWorld.status == WorldModel.STATUS_WORLD_UNLOCKING)
                Popup(UIRes.WorldUnlockView);
            else
                OpenStages();
        }

        /// <summary>The stage list opens over the world's rewards, where the stars it wins fly.</summary>
        void OpenStages()
        {
            globalModel.PlayWorldId = worldModel.SelectWorldId;
            Popup(UIRes.WorldRewardView);
            Popup(UIRes.WorldStagesView);
        }

        void Popup(string path)
        {
            view.SetContentVisible(false);
            dispatcher.Dispatch(GlobalEvent.UIPopup, path);
        }

        void ShowContent()
        {
            view.SetContentVisible(true);
        }
    }
}
