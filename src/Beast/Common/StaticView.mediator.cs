/*
 * Wires the persistent top bar. Tab clicks record the chosen scene and dispatch LoadScene, while
 * profile and property events refresh the avatar, name, level, currency counts and an experience
 * fraction. Heart counts drive SetHeartCD, which shows Full, starts a one-second countdown through
 * SetRefresh, or asks GlobalModel to resync. When the countdown expires it adds a heart and
 * dispatches UserUpateProperties, which this mediator itself handles, so SetHeartCD runs again and
 * either shows Full or restarts the timer. Closing Reinforce restores the tab toggle from the
 * static lastScene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Beast.MVC;
using strange.extensions.dispatcher.eventdispatcher.impl;
using Beast.Login;
using Beast.Data;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Beast.Common
{
    public class StaticViewMediator : Mediator
    {
        [Inject]
        public StaticView view { get; set; }

        [Inject]
        public CfgService cfg { get; set; }

        [Inject]
        public UserModel user { get; set; }

        [Inject]
        public GlobalModel global { get; set; }
        /// <summary>
        /// Static, so the last chosen tab outlives this mediator instance and OnUnload can reselect
        /// it.
        /// </summary>
        private static string lastScene;
        /// <summary>
        /// Timer id used by SetRefresh; it starts at 0 and holds the HEART id after the first
        /// countdown.
        /// </summary>
        int tid;

        private void Start()
        {
            view.OnShowArena += () =>
            {
                lastScene = "Arena";
                dispatcher.Dispatch(GlobalEvent.LoadScene, "Arena");
            };
            view.OnShowHome += () =>
            {
                lastScene = "Home";
                dispatcher.Dispatch(GlobalEvent.LoadScene, "Home");
            };
            view.OnShowWorld += () =>
            {
                lastScene = "World";
                dispatcher.Dispatch(GlobalEvent.LoadScene, "World");
            };
            // Reinforce does not update lastScene, so unloading it restores the tab that was open
            // before it.
            view.OnShowReinforce += () =>
            {
                dispatcher.Dispatch(GlobalEvent.LoadScene, "Reinforce");
            };
            dispatcher.AddListener(GlobalEvent.UnLoadReinforce, OnUnload);
            view.OnShowProfile += OnUserProfile;
            InitUserProfile();
            view.gemAddBtn.onClick.AddListener(OnPropertyAdd);
            view.coinAddBtn.onClick.AddListener(OnPropertyAdd);
            view.heartAddBtn.onClick.AddListener(OnPropertyAdd);
            dispatcher.AddListener(GlobalEvent.UserUpdateProfile, InitUserProfile);
            dispatcher.AddListener(GlobalEvent.UserUpateProperties, UpdateUserProperties);
        }

        private void OnPropertyAdd()
        {
            dispatcher.Dispatch(GlobalEvent.Notification, "Coming soon...");
        }

        private void InitUserProfile()
        {
            Debug.Log("Init user profile");
            var info = CfgService._sheets.TbAvatar.Find(x => x.id == user.profile.avatar);
            view.SetAvatar(info.iconNumber+"");
            view.SetFlag(user.profile.flag);
            view.SetName(user.profile.name);
            view.SetLevel(user.profile.level);
            view.SetHeartNum(user.heart.amount);
            view.SetGemNum(user.gem.amount);
            view.SetCoinNum(user.coin.amount);
            SetHeartCD();
            // FindLast takes the last config row whose startExp is at or below the player's exp. A
            // missing row, or a row with equal bounds (which would divide by zero), shows 0.
            var heroLevel = cfg.sheets.TbPlayerLevel.FindLast(x => x.startExp <= user.profile.exp);
            if (heroLevel == null || heroLevel.startExp == heroLevel.endExp)
            {
                view.SetExp(0);
            }
            else
            {
                // Multiplying by 1.0f avoids integer division. For example, startExp 100, endExp
                // 300 and exp 150 give 50/200 = 0.25, and any exp beyond endExp is capped at 1.
                var expPercent = Math.Min(1.0f,(user.profile.exp - heroLevel.startExp)*1.0f/(heroLevel.endExp - heroLevel.startExp));
                view.SetExp(expPercent);
            }
        }

        private void UpdateUserProperties()
        {
            Debug.Log("update propertity");
            view.SetHeartNum(user.heart.amount);
            view.SetGemNum(user.gem.amount);
            view.SetCoinNum(user.coin.amount);
            SetHeartCD();
        }

        private void OnUserProfile()
        {
            dispatcher.Dispatch(GlobalEvent.ShowUserProfile);
        }

        private void SetHeartCD()
        {
            // The cap comes from the player-level row that matches the profile level.
            var maxHeart = CfgService._sheets.TbPlayerLevel.Find(x=>x.level == user.profile.level).maxHeart;
            Debug.Log("heart" + user.heart.amount + "max" + maxHeart);
            // There are three outcomes: at or above the cap shows Full; otherwise, when
            // TimeUtils.CD reports true, the countdown starts; in any other case
            // GlobalModel.SynHeart is asked to resync.
            if (user.heart.amount >= maxHeart)
            {
                view.SetHeartCdInfo("Full");
                Debug.Log("user heart amount" + user.heart.amount);
            } else if (Utils.TimeUtils.CD(user.profile.heartUpdatedAt))
            {
                Debug.Log("Set heart cd");
                SetRefresh();
            } else
            {
                Debug.Log("user heart amount reset");
                global.SynHeart();
            }
        }

        private void SetRefresh()
        {
            // Removing the stored id first keeps repeated SetHeartCD calls from stacking a second
            // HEART timer.
            TimerManager.Remove(tid);
            tid = Config.TimerID.HEART;
            Debug.Log("heart cd " + Utils.TimeUtils.Offset(user.profile.heartUpdatedAt));
            // Shows five characters from index 3 of the formatted offset, so a value formatted as
            // 00:12:34 shows 12:34. The text is set once here so it appears before the first tick.
            view.SetHeartCdInfo(string.Format("{0}", Utils.TimeUtils.Offset(user.profile.heartUpdatedAt)).Substring(3, 5));
            TimerManager.Register(tid, 1.0f, () =>
            {
                view.SetHeartCdInfo(string.Format("{0}", Utils.TimeUtils.Offset(user.profile.heartUpdatedAt)).Substring(3, 5));
                Debug.Log("heart cd " + Utils.TimeUtils.Offset(user.profile.heartUpdatedAt));
                // On expiry the timer removes itself, adds one heart locally and dispatches
                // UserUpateProperties, which reruns SetHeartCD through UpdateUserProperties.
                if (Utils.TimeUtils.Expired(user.profile.heartUpdatedAt))
                {
                    TimerManager.Remove(tid);
                    user.heart.amount++;
                    dispatcher.Dispatch(GlobalEvent.UserUpateProperties);
                }
            }, int.MaxValue);
        }

        private void OnUnload()
        {
            // The default branch covers Home and also a null lastScene, before any tab has been
            // chosen.
            switch (lastScene)
            {
                case "Arena":
                    view.SetArenaTgOn();
                    break;
                case "World":
                    view.SetWorldTgOn();
                    break;
                default:
                    view.SetHomeTgOn();
                    break;
            }
        }
    }
}
