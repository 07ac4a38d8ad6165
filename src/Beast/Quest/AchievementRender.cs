/*
 * Renders one achievement row in a list view from a DataAchievementItemRender. It shows the title
 * and description through i18n, the icon, a progress bar with a current/total label, as many
 * rewards as there are slots, and one of three status controls. The Go and Claim buttons report
 * clicks through dispacther with the row's data, and claimed rows show only an image.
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
    public class DataAchievementItemRender
    {
        public int id;

        public int type;

        public int rewardId;

        public string title;

        public string des;

        public string icon;

        public List<ShowItemData> items;

        public int current;

        public int total;

        /// <summary>
        /// Compared against AchievementItemRender's GO_STATUS, CLAIM_STATUS and CLAIMED_STATUS; any
        /// other value shows none of the three controls.
        /// </summary>
        public int status;
    }

    public class AchievementItemRender : listview.ItemView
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

        public const int GO_STATUS = 1;
        public const int CLAIM_STATUS = 2;
        public const int CLAIMED_STATUS = 3;

        private DataAchievementItemRender data;

        protected override void SetData(System.Object data)
        {
            this.data = data as DataAchievementItemRender;
            titleTxt.text = I18nExtension.i18n(this.data.title);
            desTxt.text = I18nExtension.i18n(this.data.des);
            icon.LoadAsnyc(Res.Items(this.data.icon));
            pb.SetValue((float)this.data.current / this.data.total, 0);
            // The label clamps current to total, so current 7 of total 5 reads "5/5" while the bar
            // is given 1.4.
            pbTxt.text = $"{Math.Min(this.data.total, this.data.current)}/{this.data.total}";

            // All slots are hidden first so a reused row keeps no rewards from earlier data; then
            // the first min(items, slots) are shown, so 3 items in 2 slots shows 2.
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
                    // Listeners are cleared before adding, so repeated SetData calls on the same
                    // row leave one handler per button.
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
        }
    }
}
