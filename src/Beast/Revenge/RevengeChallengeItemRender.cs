/*
 * List row for an ongoing revenge challenge. SetData fills both players' avatars, levels and
 * attack counts, the reward boxes, progress and cost, and the role toggles, and it wires the view
 * and revenge buttons to callbacks in the row data. SetRefresh runs a one-second timer that
 * rewrites the countdown from endAt and calls onSyn once it expires. SetRewardDetails gives each
 * box button a detail panel that a shared cancel button closes. The timer is removed on every
 * re-bind and on destroy, so a reused row keeps a single timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NSUListView;
using Beast.Common;
using Beast.Data;
using Beast.Utils;
using Beast.i18n;

namespace Beast.Revenge {
    /// <summary>
    /// The list fields are indexed by the count of the matching UI list in the row. For example,
    /// atkTimes needs at least as many entries as atkTimesTxts, and boxIcons as many as boxImages.
    /// </summary>
    public class DataRevengeChallengeItemRender {
        public int revangeId;
        public VoUserProfile user;
        public VoUserProfile def;
        public int userTimes;
        public int defTimes;
        public List<string> boxIcons;
        public List<bool> rewardStatus;
        public List<int> atkTimes;
        public string endAt;
        public int costId;
        public string costIcon;
        public int costNum;
        public bool isAttacker;
        public Action<DataRevengeChallengeItemRender> onRevange;
        public Action<VoUserProfile> onViewProfile;
        public Action onSyn;
        public List<DataRevengeRewardDetail> rewardDetails;
    }

    public class RevengeChallengeItemRender : IUListItemView {

        [SerializeField]
        private Image userAvatarImage;
        [SerializeField]
        private Text userNameTxt;
        [SerializeField]
        private Text userLevelTxt;
        [SerializeField]
        private Text userTimesTxt;
        [SerializeField]
        private Image defAvatarImage;
        [SerializeField]
        private Text defNameTxt;
        [SerializeField]
        private Text defLevelTxt;
        [SerializeField]
        private Text defTimesTxt;
        [SerializeField]
        private List<Text> atkTimesTxts;
        [SerializeField]
        private Text remainingTimeTxt;
        [SerializeField]
        private Button viewBtn;
        [SerializeField]
        private Button revangeBtn;
        [SerializeField]
        private List<Image> boxImages;
        [SerializeField]
        private List<Image> maskImages;
        [SerializeField]
        private Image costImage;
        [SerializeField]
        private Text costNumTxt;
        [SerializeField]
        private SwitchButton userRole;
        [SerializeField]
        private SwitchButton defRole;
        [SerializeField]
        private ProgressBar pb;
		[SerializeField]
		private List<Button> boxBtns;

		[SerializeField]
		private List<GameObject> revangeRewards;

		[SerializeField]
		private Button canlelBtn;

		public Action onShowPlayInfo;
        public Action<DataRevengeChallengeItemRender> onRevange;

        private DataRevengeChallengeItemRender data;
        /// <summary>
        /// Id of the countdown timer registered in SetRefresh.
        /// </summary>
        private int tid;

		/// <summary>
		/// Index of the reward panel opened last, so the shared cancel button knows which panel to
		/// close.
		/// </summary>
		private int showIndex;

        public override void SetData(System.Object data) {
            // Rows are reused, so the old handlers are cleared first. Otherwise each SetData would
            // stack another handler on these buttons.
            revangeBtn.onClick.RemoveAllListeners();

            viewBtn.onClick.RemoveAllListeners();

            this.data = data as DataRevengeChallengeItemRender;

            userAvatarImage.sprite = Resources.Load<Sprite>(Res.Items(Beast.Common.CfgExt.AvatarIcon(this.data.user)));
            userLevelTxt.text = "Lv" + this.data.user.level;
            userNameTxt.text = this.data.user.name;
            userTimesTxt.text = this.data.userTimes.ToString();

            defAvatarImage.sprite = Resources.Load<Sprite>(Res.Items(Beast.Common.CfgExt.AvatarIcon(this.data.def)));
            defLevelTxt.text = "Lv" + this.data.def.level;
            defNameTxt.text = this.data.def.name;
            defTimesTxt.text = this.data.defTimes.ToString();

            for (int i = 0; i < atkTimesTxts.Count; i++) {
                atkTimesTxts[i].text = this.data.atkTimes[i].ToString();
            }

            for (int i = 0; i < boxImages.Count; i++) {
                boxImages[i].sprite = Resources.Load<Sprite>(Res.Items(this.data.boxIcons[i]));
            }

            // These are the bar positions for each reward stage. The bar ends at the value of the
            // last true status; for example, [true, true, false] leaves it at 0.24. If no status
            // is true, the bar is not changed.
            var processValues = new List<float>() { 0f, 0.24f, 0.5f, 0.75f, 1f };
            for (int i = 0; i < this.data.rewardStatus.Count; i++) {
                if (this.data.rewardStatus[i]) {
                    pb.SetValue(processValues[i], 0f);
                }
            }
            for (int i = 0; i < maskImages.Count; i++) {
                // A mask covers every box whose status is false.
                maskImages[i].gameObject.SetActive(!this.data.rewardStatus[i]);
            }

            remainingTimeTxt.text = this.data.endAt;

            costImage.sprite = Resources.Load<Sprite>(Res.Items(this.data.costIcon));
            // The cost number is passed as the argument of the localized cost key.
            costNumTxt.text = "button.cost.together".i18n(this.data.costNum);

            this.viewBtn.onClick.AddListener(() => {
                this.data.onViewProfile.TryCall(this.data.def);
            });

            revangeBtn.onClick.AddListener(() => {
                this.data.onRevange.TryCall(this.data);
            });

            // Both role toggles are disabled and set from isAttacker: the user's toggle is on for
            // the attacker, and the defender's toggle is on otherwise.
            userRole.enabled = false;
            defRole.enabled = false;
            userRole.IsOn = this.data.isAttacker;
            defRole.IsOn = !this.data.isAttacker;

            SetRefresh();

            SetRewardDetails();
        }

        private void SetRefresh() {
            // The previous timer is removed before a new id is taken, so a re-bound row stops
            // counting down for its old data.
            TimerManager.Remove(tid);

            tid = TimerManager.NewId();
            // The remaining time is formatted as a string and cut to its first 8 characters, which
            // assumes that string has at least 8 characters.
            this.remainingTimeTxt.text = string.Format("{0}", data.endAt.Offset()).Substring(0, 8);
            TimerManager.Register(tid, 1f, () => {
                this.remainingTimeTxt.text = string.Format("{0}", data.endAt.Offset()).Substring(0, 8);
                // On expiry the timer is removed before onSyn is called, so the sync request fires
                // once per binding.
                if (data.endAt.Expired()) {
                    TimerManager.Remove(tid);
                    this.data.onSyn.TryCall();
                }
            }, int.MaxValue);
        }

        private void SetRewardDetails() {
			// The cancel button and every detail panel start hidden on each bind.
			canlelBtn.gameObject.SetActive(false);
            for (int i = 0; i < this.revangeRewards.Count; i++) {
                var obj = this.revangeRewards[i];
                obj.SetActive(false);
                // Each panel gets the rewardDetails entry at its own index, so rewardDetails needs
                // at least as many entries as revangeRewards.
                obj.GetComponent<RevengeRewardDetail>().SetData(this.data.rewardDetails[i]);
            }

            for (int i = 0; i < boxBtns.Count; i++) {
                // Each closure captures its own copy of the index; capturing the loop variable
                // would give every button the final value of i.
                var index = i;
				boxBtns[i].onClick.RemoveAllListeners();
                boxBtns[i].onClick.AddListener(() => {
					showIndex = index;
                    revangeRewards[index].SetActive(true);
					canlelBtn.gameObject.SetActive(true);
					
                });
            }
            // Cancel hides only the panel recorded in showIndex, which is the one opened last.
            canlelBtn.onClick.AddListener(() => {
				Debug.Log("click cancle");
				canlelBtn.gameObject.SetActive(false);
				revangeRewards[showIndex].SetActive(false);
		
            });
        }

        void OnDestroy() {
            // The timer is removed so its callback stops writing to this destroyed row.
            TimerManager.Remove(tid);
        }
    }
}
