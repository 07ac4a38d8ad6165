/*
 * Renders one quest row in a list view, like the achievement row but with an optional progress bar
 * and an optional countdown. When seconds is zero or more, SetRefresh starts a TimerManager timer
 * that counts data.seconds down, updates the label and hides the claim and go buttons once it
 * reaches zero. The timer id tid is removed when the row gets data without a countdown, before a
 * new timer starts, and on destroy.
 */
using System;
using System.Collections.Generic;
using Beast.Common;
using Beast.Data;
using Beast.i18n;
using UnityEngine;
using UnityEngine.UI;
using Beast.MVC;

namespace Beast.Quest
{
    public class DataQuestItemRender
    {
        public int id;

        public int type;

        public int rewardId;

        public int taskId;

        public string title;

        public string des;

        public string taskIcon;

        public List<ShowItemData> items;

        public int current;

        public int total;

        public int status;

        /// <summary>
        /// The default of -1 means no countdown; a value of 0 or more shows the timer.
        /// </summary>
        public int seconds = -1;
       
    }

    public class QuestItemRender : listview.ItemView
    {
        [SerializeField] private Image icon;
        [SerializeField] private Text titleTxt;
        [SerializeField] private ProgressBar pb;
        [SerializeField] private Text pbTxt;
        [SerializeField] private Text desTxt;
        [SerializeField] private List<GameObject> rewards;
        [SerializeField] private Image claimedImage;
        [SerializeField] private Button claimBtn;
        [SerializeField] private Button goBtn;
        [SerializeField] private Image timeImage;
        [SerializeField] private Text timeTxt;

        public const int GO_STATUS = 1;
        public const int CLAIM_STATUS = 2;
        public const int CLAIMED_STATUS = 3;
        public const int EXPIRED = 4;
        private DataQuestItemRender data;
        private int tid;

        protected override void SetData(System.Object data)
        {
            this.data = data as DataQuestItemRender;
            titleTxt.text = I18nExtension.i18n(this.data.title);
            desTxt.text = I18nExtension.i18n(this.data.des);
            icon.LoadAsnyc(Res.Items(this.data.taskIcon));

            // Rows with a total of zero or less hide the bar and the label, which also keeps the
            // division below from using a zero divisor.
            if (this.data.total > 0)
            {
                pb.SetValue((float)this.data.current / this.data.total, 0);
                pb.gameObject.SetActive( true);
                pbTxt.text = $"{Math.Min(this.data.total, this.data.current)}/{this.data.total}";
                pbTxt.gameObject.SetActive( true);
            }
            else
            {
                pb.gameObject.SetActive(false);
                pbTxt.gameObject.SetActive(false);
            }

            // Hiding all slots first clears rewards left from a reused row's previous data; 3
            // items and 2 slots shows 2.
            rewards.ForEach(x => { x.SetActive(false);});

            for (int d = 0; d < Math.Min(this.data.items.Count, this.rewards.Count); d++)
            {
                rewards[d].SetActive(true);
                rewards[d].GetComponent<RewardRender>().SetData(this.data.items[d]);
            }

            claimBtn.gameObject.SetActive(false);
            claimedImage.gameObject.SetActive(false);
            goBtn.gameObject.SetActive(false);

            switch (this.data.status)
            {
                case GO_STATUS:
                    goBtn.gameObject.SetActive(true);
                    goBtn.onClick.RemoveAllListeners();
                    goBtn.onClick.AddListener(() => {
                        dispacther.Invoke("Go", this.data);   
                    });
                    break;
                case CLAIM_STATUS:
                    claimBtn.gameObject.SetActive(true);
                    claimBtn.onClick.RemoveAllListeners();
                    claimBtn.onClick.AddListener(() => {
                         dispacther.Invoke("Claim", this.data);   
                    });
                    break;
                case CLAIMED_STATUS:
                    claimedImage.gameObject.SetActive(true);
                    break;
                default:
                    break;
            }

            if (this.data.seconds >= 0)
            {
                timeImage.gameObject.SetActive(true);
                timeTxt.gameObject.SetActive(true);
                SetRefresh();
            }
            else
            {
                timeImage.gameObject.SetActive(false);
                timeTxt.gameObject.SetActive(false);
                // Stops any countdown still running from earlier data this row displayed.
                TimerManager.Remove(tid);
            }

        }

        private void SetRefresh()
        {
            // The old timer is removed before a new id is taken, so one row never drives two
            // countdowns.
            TimerManager.Remove(tid);
            tid = TimerManager.NewId();

            timeTxt.text = GetCDString();

            TimerManager.Register(tid, 1, () =>
            {
                // Decrements the data object itself, so the shared DataQuestItemRender carries the
                // remaining seconds if it is shown again.
                data.seconds--;
                timeTxt.text = GetCDString();
                // At zero the row can no longer be acted on: both buttons are hidden and the timer
                // removes itself.
                if (data.seconds <= 0)
                {
                    claimBtn.gameObject.SetActive(false);
                    goBtn.gameObject.SetActive(false);
                    TimerManager.Remove(tid);
                }
            }, int.MaxValue);
        }

        public override void OnDestroy()
        {
            // Removing the timer here keeps its callback from touching this row's Text after the
            // row is destroyed.
            TimerManager.Remove(tid);
        }

        public string GetCDString()
        {
            var t = TimeSpan.FromSeconds(data.seconds);
            // TimeSpan formats as hh:mm:ss, so 3725 seconds gives "01:02:05", and the first eight
            // characters are that text.
            return string.Format ("{0}", t).Substring(0, 8);
        }
    }
}
