/*
 * Top HUD: it shows the player's name, level, avatar, flag, experience and gem, coin and heart
 * counts with the heart cooldown text. It exposes four tab toggles that raise OnShowHome,
 * OnShowArena, OnShowWorld and OnShowReinforce. The mediator fills the view through the Set
 * methods and subscribes to the Action fields.
 */
using System;
using Beast.Unity.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Common
{
    public class StaticView : MVC.View
    {
        [SerializeField] 
        private Button showProfile;
        
        [SerializeField]
        private Text levelTxt;

        [SerializeField]
        private Text nameTxt;

        [SerializeField]
        private Image avatarImage;

        [SerializeField]
        private Image flagImage;

        [SerializeField]
        private ProgressBar expProgress;

        [SerializeField]
        public Button gemAddBtn;

        [SerializeField]
        public Button coinAddBtn;

        [SerializeField]
        public Button heartAddBtn;
        
        [SerializeField]
        private Text gemTxt;

        [SerializeField]
        private Text coinTxt;

        [SerializeField]
        private Text heartTxt;
        
        [SerializeField] 
        private Text cdInfo;

        /// <summary>
        /// Tab toggles; the one currently selected is disabled so it cannot be clicked again.
        /// </summary>
        [SerializeField]
        private Toggle homeTg;

        [SerializeField]
        private Toggle ArenaTg;

        [SerializeField]
        private Toggle WorldTg;

        [SerializeField]
        private Toggle ReinForceTg;

        public Action OnShowArena;

        public Action OnShowHome;

        public Action OnShowWorld;

        public Action OnShowReinforce;

        public Action OnShowProfile;

        protected override void Awake()
        {
            base.Awake();
            AddEventListener();
        }

        private void AddEventListener()
        {
            showProfile.onClick.AddListener(() => {
                OnShowProfile.TryCall();
            });
            
            // On turning on, each tab raises its action, re-enables all tabs and then disables
            // itself. That order matters: reversing it would let InitializedToggles re-enable the
            // selected tab.
            homeTg.onValueChanged.AddListener(value =>
            {
                if (value)
                {
                    OnShowHome.TryCall();
                    InitializedToggles();
                    homeTg.enabled = false;
                }
            });
            ArenaTg.onValueChanged.AddListener(value =>
            {
                if (value)
                {
                    OnShowArena.TryCall();
                    InitializedToggles();
                    ArenaTg.enabled = false;
                }
            });
            WorldTg.onValueChanged.AddListener(value =>
            {
                if (value)
                {
                    OnShowWorld.TryCall();
                    InitializedToggles();
                    WorldTg.enabled = false;
                }
            });
            ReinForceTg.onValueChanged.AddListener(value =>
            {
                if (value)
                {
                    OnShowReinforce.TryCall();
                    InitializedToggles();
                    ReinForceTg.enabled = false;
                }
            });
        }

        /// <summary>
        /// Re-enables all four tabs before the newly chosen one disables itself.
        /// </summary>
        private void InitializedToggles()
        {
            homeTg.enabled = true;
            ArenaTg.enabled = true;
            WorldTg.enabled = true;
            ReinForceTg.enabled = true;
        }

        /// <summary>
        /// Loads the sprite from Resources at the path Res.Items builds for the icon.
        /// </summary>
        public void SetAvatar(string icon)
        {
            avatarImage.sprite = Resources.Load<Sprite>(Res.Items(icon));
        }

        public void SetName(string name)
        {
            nameTxt.text = name;
        }

        public void SetLevel(int level)
        {
            levelTxt.text = level.ToString();
        }

        public void SetFlag(int id)
        {
            flagImage.sprite = Resources.Load<Sprite>(Res.Items(id));
        }

        public void SetExp(float percentage)
        {
            expProgress.SetValue(percentage, 0);
        }

        public void SetGemNum(int num)
        {
            gemTxt.text = num.ToString();
        }

        public void SetCoinNum(int num)
        {
            coinTxt.text = num.ToString();
        }

        public void SetHeartNum(int num)
        {
            heartTxt.text = num.ToString();
        }

        public void SetHeartCdInfo(string info)
        {
            cdInfo.text = info;
        }

        /// <summary>
        /// Setting isOn on a Unity Toggle raises onValueChanged when the value changes, so this
        /// also runs the arena handler and OnShowArena. SetHomeTgOn and SetWorldTgOn behave the
        /// same way for their tabs.
        /// </summary>
        public void SetArenaTgOn()
        {
            ArenaTg.isOn = true;
        }

        public void SetHomeTgOn()
        {
            homeTg.isOn = true;
        }

        public void SetWorldTgOn()
        {
            WorldTg.isOn = true;
        }
    }
}
