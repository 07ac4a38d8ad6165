/*
 * List row for a finished revenge. SetData shows both players, the winner marker and the roles.
 * For a win it shows a claim button or a claimed image for each reward box, driven by boxesStatus,
 * and for a loss it shows the description text instead. A claim button calls onClaim with the
 * revenge id and that box's rank. The countdown shows the time left until the next UTC midnight,
 * refreshed each second by a timer that is replaced on every bind and removed on destroy.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using NSUListView;
using Beast.i18n;
using Beast.Data;
using Beast.Common;
using Beast.Utils;
using DG.Tweening;

namespace Beast.Revenge {
    public class DataRevengeCompleteItemRender {
        public int id;
        public VoUserProfile user;
        public VoUserProfile def;
        public bool isWin;
        public int userTimes;
        public int defTimes;
        public string endAt;
        public List<string> claimIcons;
        public List<string> claimedIcons;
        public List<VoBox> boxes;
        public Action<int, int> onClaim;
        /// <summary>
        /// A status of 0 shows the box's claim button and 1 shows its claimed image; any other
        /// value shows neither.
        /// </summary>
        public List<int> boxesStatus;
        public Action onSyn;
        public bool isAttacker;
    }

    public class RevengeCompleteItemRender : IUListItemView {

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
        private Text remainingTimeTxt;
        [SerializeField]
        private Image userWinImage;
        [SerializeField]
        private Image defWinImage;
        [SerializeField]
        private List<Image> claimedImages;
        [SerializeField]
        private List<Button> claimBtns;
        [SerializeField]
        private Text desTxt;
        [SerializeField]
        private SwitchButton userRole;
        [SerializeField]
        private SwitchButton defRole;
        private DataRevengeCompleteItemRender data;
        private int tid;

        public override void SetData(System.Object data) {
            this.data = data as DataRevengeCompleteItemRender;

            userAvatarImage.sprite = Resources.Load<Sprite>(Res.Items(this.data.user.AvatarIcon()));
            userLevelTxt.text = "Lv" + this.data.user.level;
            userNameTxt.text = this.data.user.name;
            userTimesTxt.text = "Attack Times:" + this.data.userTimes;

            defAvatarImage.sprite = Resources.Load<Sprite>(Res.Items(this.data.def.AvatarIcon()));
            defLevelTxt.text = "Lv" + this.data.def.level;
            defNameTxt.text = this.data.def.name;
            defTimesTxt.text = "Attack Times:" + this.data.defTimes;

            // Every claim control and the description are hidden first, so a reused row does not
            // keep the previous record's state.
            this.claimedImages.ForEach(x => {
                x.gameObject.SetActive(false);
            });
            this.claimBtns.ForEach(x => {
                x.gameObject.SetActive(false);
            });
            this.desTxt.gameObject.SetActive(false);

            if (this.data.isWin) {
                // claimBtns, claimedImages and boxes are indexed by the boxesStatus count, so each
                // needs at least that many entries.
                for (int i = 0; i < this.data.boxesStatus.Count; i++) {
                    var rankIndex = i;
                    this.claimBtns[i].gameObject.SetActive(this.data.boxesStatus[rankIndex] == 0);
                    this.claimedImages[i].gameObject.SetActive(this.data.boxesStatus[rankIndex] == 1);
                    if (this.data.boxesStatus[rankIndex] == 0) {
                        // The old handler is cleared before a new one is added, so a reused button
                        // sends one claim per click.
                        this.claimBtns[i].onClick.RemoveAllListeners();
                        this.claimBtns[i].onClick.AddListener(() => {
                            Debug.Log("rankIndex" + rankIndex);
                            // The claim sends the box's rank from the data, not its position in
                            // the row.
                            this.data.onClaim.TryCall(this.data.id, this.data.boxes[rankIndex].rank);
                        });
                    }
                }
            } else {
                this.desTxt.gameObject.SetActive(true);
            }

            this.remainingTimeTxt.text = GetCDString();

            userWinImage.gameObject.SetActive(this.data.isWin);
            // The defender's win image is shown whenever the user did not win.
            defWinImage.gameObject.SetActive(!this.data.isWin);

            userRole.enabled = false;
            defRole.enabled = false;
            userRole.IsOn = this.data.isAttacker;
            defRole.IsOn = !this.data.isAttacker;

            SetRefresh();
        }

        private void SetRefresh() {
            TimerManager.Remove(tid);
            tid = TimerManager.NewId();
            this.remainingTimeTxt.text = GetCDString();
            TimerManager.Register(tid, 1f, () => {
                var now = DateTime.UtcNow;
                this.remainingTimeTxt.text = GetCDString();
                if ((new TimeSpan(24, 0, 0) - now.TimeOfDay).TotalSeconds <= 0) {
                    this.data.onSyn.TryCall();
                    TimerManager.Remove(tid);
                }
            }, int.MaxValue);
        }

        void OnDestroy() {
            TimerManager.Remove(tid);
        }

        /// <summary>
        /// Subtracts the current UTC time of day from 24 hours and keeps the first 8 characters.
        /// For example, at 18:30:15.5 UTC the span prints as "05:29:44.5000000" and the text shows
        /// "05:29:44".
        /// </summary>
        public string GetCDString() {
            var now = DateTime.UtcNow;
            var left = new TimeSpan(24, 0, 0) - now.TimeOfDay;
            return string.Format("{0}", left).Substring(0, 8);
        }
    }
}
