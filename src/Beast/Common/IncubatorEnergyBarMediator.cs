/*
 * Drives the incubator energy bar: it shows how far the current egg's energy has filled, and swaps
 * the detail button for a start button when the bar is full and no egg is in process. It also runs
 * a once-per-second cooldown timer. On Start it compares the current incubator with the snapshot
 * kept in global.UserLastIncubator. If they differ, it first draws the old progress and then
 * animates to the new one after a delay. SetIncubatorEnergyProgress and Start both copy the
 * current incubator into that snapshot, so the next visit compares against what was last shown.
 * The icon field is written before IncubatorEvent.Start is dispatched and read back in
 * OnStartSuccess.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Beast.Data;
using Beast.Unity;
using DG.Tweening;
using UnityEngine;

namespace Beast.Common
{
    public class IncubatorEnergyBarMediator : MVC.Mediator
    {
        [Inject]
        public IncubatorEnergyBar ViewComponent { get; set; }

        [Inject]
        public UserModel userModel { get; set; }

        [Inject]
        public GlobalModel global { get; set; }

        [Inject]
        public IncubatorEnergyModel incubatorEnergyModel { get; set; }

        /// <summary>
        /// Egg icon captured when the start button is armed; OnStartSuccess passes it along with
        /// ShowCreateEgg.
        /// </summary>
        private string icon;

        /// <summary>
        /// Id of the cooldown timer registered with TimerManager; it is removed before
        /// re-registering and again on destroy.
        /// </summary>
        private int tidIncubator = 0;
        
        public override void OnRegister()
        {
            base.OnRegister();
            dispatcher.AddListener(GlobalEvent.UserUpdateIncubator, SetIncubatorEnergyProgress);

            dispatcher.AddListener(IncubatorEvent.StartSuccess, OnStartSuccess);
        }

        /// <summary>
        /// Re-adds the StartSuccess listener when the object is re-enabled, since OnDisable removes
        /// it.
        /// </summary>
        void OnEnable()
        {
            if (dispatcher != null)
            {
                dispatcher.AddListener(IncubatorEvent.StartSuccess, OnStartSuccess);
            }
        }
        
        void OnDisable()
        {
            dispatcher.RemoveListener(IncubatorEvent.StartSuccess, OnStartSuccess);
        }

        void Start()
        {
            // 初始化界面
            ViewComponent.StartBtn.gameObject.SetActive(false);
            ViewComponent.detailBtn.gameObject.SetActive(true);
            if (global.UserLastIncubator == null)
            {
                SetIncubatorEnergyProgress();
                global.UserLastIncubator = new VoUserIncubator();
            }
            else
            {
                if (global.UserLastIncubator.energyLevel == userModel.userIncubator.energyLevel &&
                    global.UserLastIncubator.amount == userModel.userIncubator.amount)
                { // same egg, same progress
                    SetIncubatorEnergyProgress();
                }
                else
                { // progress to show
                    // Progress changed since the last visit: draw the old state first. When the
                    // egg level also changed, SetOldProgress starts the full-bar/start-button
                    // sequence itself.
                    SetOldProgress();
                    if (global.UserLastIncubator.energyLevel == userModel.userIncubator.energyLevel)
                    {// same egg,diff amount
                        var add = userModel.userIncubator.amount - global.UserLastIncubator.amount;
                        // After an arena star gain the catch-up delay is a fixed 1.6 s and the
                        // flag is cleared. Otherwise the delay grows with the gain, for example 4
                        // added energy gives 4 * 0.5 + 2 = 4 seconds.
                        if (global.ArenaGotStar > 0)
                        {
                            global.ArenaGotStar = 0;
                            StartCoroutine(DelaySetProgress(1.6f));
                        }
                        else
                        {
                            StartCoroutine(DelaySetProgress(add * 0.5f + 2f));
                        }
                    }
                }
            }

            // Snapshot the current state so later comparisons in Start start from here.
            global.UserLastIncubator.amount = userModel.userIncubator.amount;
            global.UserLastIncubator.energyLevel = userModel.userIncubator.energyLevel;
            global.UserLastIncubator.endAt = userModel.userIncubator.endAt;
            global.UserLastIncubator.status = userModel.userIncubator.status;

            RefreshIncubatorCD();
            
            SetEggInfo();
        }

        /// <summary>
        /// Waits sec seconds, then redraws the bar from the live model.
        /// </summary>
        IEnumerator DelaySetProgress(float sec)
        {
            yield return new WaitForSeconds(sec);
            SetIncubatorEnergyProgress();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            dispatcher.RemoveListener(GlobalEvent.UserUpdateIncubator, SetIncubatorEnergyProgress);

            dispatcher.RemoveListener(IncubatorEvent.StartSuccess, OnStartSuccess);

            ViewComponent.StartBtn.onClick.RemoveAllListeners();
        }

        private void SetOldProgress()
        {
            // A snapshot at level 4 with a non-zero status disables the bar and draws no old
            // progress. This reads the snapshot's level field, while the code below uses
            // energyLevel.
            if (global.UserLastIncubator.level == 4 && global.UserLastIncubator.status != 0)
            {
                ViewComponent.SetIncubatorEnable(false);
                return;
            }
            ViewComponent.SetIncubatorEnable(true);
            // Progress is the energy within this level's range, capped at 1. For example, with
            // energyStart 10, energyEnd 30 and amount 20, the bar is 0.5 and reads "10/20".
            XlsIncubator config = CfgExt.Of(CfgService._sheets.TbIncubator, global.UserLastIncubator.energyLevel);
            float progress = Math.Min(1f, (global.UserLastIncubator.amount - config.energyStart) /
                                          (float)(config.energyEnd - config.energyStart));
            int current = global.UserLastIncubator.amount - config.energyStart;
            int all = config.energyEnd - config.energyStart;
            string progressString = (current + "/" + all);
            ViewComponent.SetIncubatorEnergyProgress(progress, progressString);
            
            string egg = CfgService._sheets.TbIncubator
                .Find(x => x.level == global.UserLastIncubator.energyLevel)
                .iconNum;
            ViewComponent.SetEgg(egg);

            // Only a level change leads to the full bar and start button; a change in amount alone
            // is animated by Start's delayed refresh.
            if (global.UserLastIncubator.energyLevel != userModel.userIncubator.energyLevel)
            {
                StartCoroutine(ShowStarBtn(egg, all, global.ArenaGotStar>0 ? 3.5f : 5.5f));
            }
            else
            {
                Debug.Log("same egg,diff amount");
            }
        }

        private IEnumerator ShowStarBtn(string icon, int need, float sec)
        {
            // Waits 3.5 seconds before forcing the bar to "Full" and arming the start button with
            // the old egg's icon.
            yield return new WaitForSeconds(3.5f);
            ViewComponent.SetIncubatorEnergyProgress(1, "Full");
            ViewComponent.StartBtn.gameObject.SetActive(true);
            ViewComponent.detailBtn.gameObject.SetActive(false);
            this.icon = icon;
            
            ViewComponent.StartBtn.onClick.AddListener(() =>
            {
                dispatcher.Dispatch(IncubatorEvent.Start);
            });
        }

        /// <summary>
        /// Server confirmed the start: show the egg creation with the stored icon, then go home
        /// after a delay.
        /// </summary>
        private void OnStartSuccess()
        {
            dispatcher.Dispatch(GlobalEvent.ShowCreateEgg, icon);
            StartCoroutine(DelayGoHome());
        }

        IEnumerator DelayGoHome()
        {
            // The bar is redrawn after the jump so it reflects the state after the start.
            yield return new WaitForSeconds(1.5f);
            dispatcher.Dispatch(GlobalEvent.JumpToHome);
            SetIncubatorEnergyProgress();
        }

        /// <summary>
        /// Redraws the whole bar from incubatorEnergyModel and userModel, then refreshes the
        /// snapshot if one exists. While the cooldown runs, the bar is disabled and only the detail
        /// button shows.
        /// </summary>
        private void SetIncubatorEnergyProgress()
        {
            if (!incubatorEnergyModel.IsIncubatorCD()) {
                ViewComponent.SetIncubatorEnable(true);
                float progress = incubatorEnergyModel.GetProgress();
                string progressString = incubatorEnergyModel.GetProgressString();
                // A full bar shows the label "Full" instead of the model's count string.
                progressString = (progress >= 1f ? "Full" : progressString);
                ViewComponent.SetIncubatorEnergyProgress(progress, progressString);

                string egg = CfgService._sheets.TbIncubator
                    .Find(x => x.level == userModel.userIncubator.energyLevel)
                    .iconNum;
                ViewComponent.SetEgg(egg);

                if (progress >= 1f)
                {
                    // Listeners are cleared before adding, so repeated refreshes leave exactly one
                    // Start dispatch on the button.
                    if (userModel.userIncubator.status != 2) { // progress full and not in process
                        ViewComponent.StartBtn.gameObject.SetActive(true);
                        ViewComponent.detailBtn.gameObject.SetActive(false);
                        ViewComponent.ShowEggEffect();

                        this.icon = egg;
                        ViewComponent.StartBtn.onClick.RemoveAllListeners();
                        ViewComponent.StartBtn.onClick.AddListener(() =>
                        {
                            dispatcher.Dispatch(IncubatorEvent.Start);
                        }); 
                    }
                    else {
                        ViewComponent.StartBtn.gameObject.SetActive(false);
                        ViewComponent.detailBtn.gameObject.SetActive(true);
                        ViewComponent.StopEggEffect();
                        ViewComponent.StartBtn.onClick.RemoveAllListeners();
                    }
                }
                else {
                    ViewComponent.StartBtn.gameObject.SetActive(false);
                    ViewComponent.detailBtn.gameObject.SetActive(true);
                    ViewComponent.StopEggEffect();
                    ViewComponent.StartBtn.onClick.RemoveAllListeners();
                    // Redraws the progress and egg icon with the same values computed above.
                    SetProgressBar();
                }

            }
            else
            {
                ViewComponent.SetIncubatorEnable(false);
                ViewComponent.StartBtn.gameObject.SetActive(false);
                ViewComponent.detailBtn.gameObject.SetActive(true);
                ViewComponent.StopEggEffect();
                ViewComponent.StartBtn.onClick.RemoveAllListeners();
            }

            if (global.UserLastIncubator != null)
            {
                global.UserLastIncubator.amount = userModel.userIncubator.amount;
                global.UserLastIncubator.energyLevel = userModel.userIncubator.energyLevel;
                global.UserLastIncubator.endAt = userModel.userIncubator.endAt;
                global.UserLastIncubator.status = userModel.userIncubator.status;
            }
        }

        /// <summary>
        /// Sets the bar value, its label ("Full" at or above 1) and the egg icon for the user's
        /// current energy level.
        /// </summary>
        private void SetProgressBar() {
            float progress = incubatorEnergyModel.GetProgress();
            string progressString = incubatorEnergyModel.GetProgressString();
            progressString = (progress >= 1f ? "Full" : progressString);
            ViewComponent.SetIncubatorEnergyProgress(progress, progressString);
            
            string egg = CfgService._sheets.TbIncubator
                .Find(x => x.level == userModel.userIncubator.energyLevel)
                .iconNum;
            ViewComponent.SetEgg(egg);
        }

        /// <summary>
        /// Walks levels 1, 2, 3 and so on, stopping at the first level not found in TbIncubator.
        /// Each egg item gets that level's icon and its energy span. With levels 1 to 5 configured,
        /// five items are built; a gap in the numbering ends the list early.
        /// </summary>
        private void SetEggInfo()
        {
            List<DataEggItem> eggs = new List<DataEggItem>();
            for (int i = 1; i < Int32.MaxValue; i++)
            {
                XlsIncubator inc = CfgService._sheets.TbIncubator.Find(x => x.level == i);
                if (inc == null)
                {
                    break;
                }
                else
                {
                    DataEggItem data = new DataEggItem();
                    data.image = inc.iconNum;
                    data.num = inc.energyEnd - inc.energyStart;
                    eggs.Add(data);
                }
            }
            ViewComponent.SetEggItems(eggs);
        }

        /// <summary>
        /// Shows the cooldown text at once and then every second on a fixed timer id, replacing any
        /// earlier registration. When the model reports the cooldown complete, it cancels the tick
        /// and asks the global model to resync the incubator.
        /// </summary>
        private void RefreshIncubatorCD()
        {
            TimerManager.Remove(tidIncubator);
            tidIncubator = Config.TimerID.INCUBATORENERGYT;
            ViewComponent.SetEggCD(incubatorEnergyModel.GetCDString());
            ViewComponent.SetEggRetSetTime(incubatorEnergyModel.GetCDString());
            TimerManager.Register(tidIncubator, 1f, () => {
                ViewComponent.SetEggCD(incubatorEnergyModel.GetCDString());
                ViewComponent.SetEggRetSetTime(incubatorEnergyModel.GetCDString());
                if (incubatorEnergyModel.IsCDComplete()) {
                    Timeline.Instance.Cancel(tidIncubator);
                    global.SynIncubator();
                }
            }, int.MaxValue);
        }

        void OnDestroy() {
            TimerManager.Remove(tidIncubator);
        }
    }
}
