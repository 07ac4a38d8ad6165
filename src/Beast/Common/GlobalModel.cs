/*
 * Shared client-wide state: navigation and play ids, the loading counter, scene-transition
 * targets, arena and incubator values, and audio switches backed by the AudioManager singleton.
 * Sync methods post a form with an id list to API 01006 through the inherited HttpService, and
 * SynExecute schedules that post on a repeating timer. The loading commands and SceneLoadCmd read
 * and write LoadingCounter, TargetScene and LoadMode here.
 */
using System.Collections.Generic;
using Beast.Audio;
using Beast.Common;
using Beast.Data;
using Beast.MVC;
using Beast.Unity;
using LitJson;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.api;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Security.Cryptography;

namespace Beast.Common
{
    public class GlobalModel : HttpModel
    {
        /// <summary>
        /// Ids sent in the 01006 form field; SynExecute joins HEART and REVANGE as "1,4".
        /// </summary>
        public const int HEART = 1;
        public const int INCUBATOR = 2;
        public const int SHARD_SHOP = 3;
        public const int REVANGE = 4;

        /// <summary>global navigation id</summary>
        private int _navId = 2;
        private int _synId = Config.TimerID.SYN;
        private int _lastAccountLevel = 6;

        /// <summary>
        /// Period handed to TimerManager.Register for the repeating sync post.
        /// </summary>
        const float SYN_INTERVAL = 600f;

        /// <summary>
        /// Set on the first SynExecute and cleared nowhere in this class, so one timer is
        /// registered per model instance, even across Reset.
        /// </summary>
        bool _synOn;

        public bool isFailToGemShop;
        public bool isFailToShardShop;
        public bool isFailToHero;

        [Inject]
        public PlayerPrefsHelper playerPrefsHelper { get; set; }

        #region BGM and SE

        /// <summary>
        /// Bgm
        /// </summary>
        public bool bgmEnabled
        {
            // The getter reads IsEnabled while the private setter writes enabled, two separate
            // members; BgmSwitch and SeSwitch write both.
            get
            {
                return MonoSingleton<AudioManager>.Instance.Bgm.IsEnabled;
            }

            private set
            {
                MonoSingleton<AudioManager>.Instance.Bgm.enabled = value;
            }
        }

        /// <summary>
        /// Se
        /// </summary>
        public bool seEnabled
        {
            get
            {
                return MonoSingleton<AudioManager>.Instance.Sfx.IsEnabled;
            }

            private set
            {
                MonoSingleton<AudioManager>.Instance.Sfx.enabled = value;
            }
        }

        /// <summary>
        /// SetBGM is dispatched after enabled is written but before IsEnabled, so a listener
        /// reading bgmEnabled synchronously during that dispatch still gets the earlier IsEnabled
        /// value.
        /// </summary>
        public void BgmSwitch(bool value)
        {
            this.bgmEnabled = value;
            dispatcher.Dispatch(GlobalEvent.SetBGM);
            MonoSingleton<AudioManager>.Instance.Bgm.IsEnabled = value;
        }

        /// <summary>
        /// Same two writes as BgmSwitch, without any event.
        /// </summary>
        public void SeSwitch(bool value)
        {
            this.seEnabled = value;
            MonoSingleton<AudioManager>.Instance.Sfx.IsEnabled = value;
        }
        #endregion

        public int WorldHeroId { get; set; }
        public int WorldPos { get; set; }

        public int PlayStageId { get; set; }

        public int PlayStageStar { get; set; }


        public int PlayWorldId { get; set; }

        public int PlayWorldStatus { get; set; }

        public int PlayWorldStars { get; set; }

        public VoUserHero FriendHero { get; set; }

        public string friendFacebookId { get; set; }

        public VoUserProfile oppentProfile { get; set; }

        /// <summary>
        /// Incremented by ShowLoadingCmd, decremented by HideLoadingCmd and zeroed by
        /// RemoveLoadingCmd.
        /// </summary>
        public int LoadingCounter { get; set; }
        /// <summary>
        /// Set by SceneLoadCmd just before it loads the Splash scene.
        /// </summary>
        public string TargetScene { get; set; }
        public LoadSceneMode LoadMode { get; set; }
        public List<VoUserItem> rewards { get; set; }

        /// <summary>
        /// global navigation id
        /// </summary>
        public int NavId
        {
            get { return _navId; }
            set { _navId = value; }
        }

        public bool IsFromShardShop { get; set; }   


        #region Money

        /// <summary>
        /// Each Syn method posts a single id to 01006: 3 here, 2 for the incubator, 1 for hearts.
        /// </summary>
        public void SynShardShop()
        {
            var postForm = new WWWForm();
            postForm.Add("id", SHARD_SHOP.ToString());
            http.Post("01006", postForm, false);
        }

        public void SynIncubator()
        {
            var postForm = new WWWForm();
            postForm.Add("id", INCUBATOR.ToString());
            http.Post("01006", postForm, false);
        }

        public void SynHeart()
        {
            var postForm = new WWWForm();
            postForm.Add("id", HEART.ToString());
            http.Post("01006", postForm, false);
        }
        #endregion


        public void SynExecute()
        {
            if (!_synOn)
            { 
                _synOn = true;
                // The form is built once and the same object is posted on every timer tick.
                var postForm = new WWWForm();
                postForm.Add("id", HEART.ToString() + "," + REVANGE.ToString());

                TimerManager.Register(_synId, SYN_INTERVAL, () =>
                {
                    http.Post("01006", postForm, false);
                }, int.MaxValue);
            }
        }


        public int ArenaGotStar { get; set; } // 本次战斗获取的星星
        public int WorldGotStar { get; set; } // 本次战斗获取的星星 

        public VoUserIncubator UserLastIncubator { get; set; }

        public int ArenaRank { get; set; }
        public int ArenaScore { get; set; }

        public int nextUnlockWorldId { get; set; }

        public int ClaimIncubatorLevel { get; set; }
        public int LastAccountLevel
        {
            get { return _lastAccountLevel; }
            set { _lastAccountLevel = value; }
        }

        public int ArenaUnlockLevel
        {
            get
            {

                // Looked up from the static config table on every read, by the key
                // ARENA_Unlocked_Level.
                return CfgService._sheets.TbConfig.Find(x => x.key == "ARENA_Unlocked_Level").value;
            }
        }

        /// <summary>
        /// Clears only PlayWorldId; every other field, including the sync timer flag, keeps its
        /// value.
        /// </summary>
        public void Reset()
        {
            PlayWorldId = 0;
        }
    }
}
