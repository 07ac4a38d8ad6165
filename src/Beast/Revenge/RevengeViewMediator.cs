/*
 * Turns the user's revenge records into row data for the two lists of the revenge popup, and sends
 * row actions back out as dispatched events. On register it subscribes to claim success and
 * revenge updates, then builds both lists at once; each rebuild walks the whole record list again.
 * Records that have not expired become challenge rows, with box icons, win thresholds and the next
 * attempt's cost looked up in the config tables. Expired records become completed rows with a win
 * flag and box status. The isIntialized flag chooses between the first SetData call and later
 * UpdateData calls, so InitView must run once before any refresh.
 */
using UnityEngine;
using Beast.MVC;
using Beast.Data;
using System.Collections.Generic;
using System;
using strange.extensions.mediation.api;
using Beast.Common;
using Beast.Utils;

namespace Beast.Revenge
{
    public class RevengeViewMediator : Mediator
    {
        [Inject]
        public RevengeView view { get; set; }
        [Inject]
        public UserModel user { get; set; }
        [Inject]
        public GlobalModel globalModel { get; set; }

        /// <summary>
        /// Stays false until the first InitView finishes; both Set...Records methods read it to
        /// choose between SetData and UpdateData.
        /// </summary>
        private bool isIntialized = false;
        public override void OnRegister()
        {
            base.OnRegister();
            dispatcher.AddListener(RevengeEvent.ClaimRewardSuccess, OnClaimSuccess);
            dispatcher.AddListener(GlobalEvent.UserUpdateRevange, InitView);
            // Builds the lists right away instead of waiting for the update event, so the popup
            // has data when it opens.
            InitView();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            dispatcher.RemoveListener(RevengeEvent.ClaimRewardSuccess, OnClaimSuccess);
            dispatcher.RemoveListener(GlobalEvent.UserUpdateRevange, InitView);
        }

        void InitView()
        {
            SetChallengeRecords();
            SetCompleteRecords();
            // Set only after both lists are built, so both first calls go through SetData.
            isIntialized = true;
        }

        public void SetChallengeRecords()
        {
            List<object> list = new List<object>();
            user.userRevange.ForEach(x =>
            {
                // Only records whose endAt has not passed are shown as challenges; expired ones
                // are handled by SetCompleteRecords.
                if (!TimeUtils.Expired(x.endAt))
                {
                    DataRevengeChallengeItemRender itemData = new DataRevengeChallengeItemRender();
                    itemData.isAttacker = x.attackerFlag;
                    itemData.revangeId = x.id;
                    itemData.user = user.profile;
                    itemData.def = x.enemyInfo;
                    itemData.endAt = x.endAt;

                    // userTimes is the local player's win count and defTimes the enemy's,
                    // whichever side the player was on: with attackerFlag true, attackerWinCount 2
                    // and defenderWinCount 1 give userTimes 2 and defTimes 1.
                    itemData.userTimes = x.attackerFlag ? x.attackerWinCount : x.defenderWinCount;
                    itemData.defTimes = x.attackerFlag ? x.defenderWinCount : x.attackerWinCount;

                    itemData.onRevange = Revenge;
                    itemData.onViewProfile = ViewProfile;
                    itemData.boxIcons = new List<string>();
                    itemData.rewardStatus = new List<bool>();
                    itemData.atkTimes =  new List<int>();
                    // Adds one entry per TbRevenge row. The row's startNumberTimes is the win
                    // threshold, the reward counts as reached once userTimes meets it, and the
                    // icon comes from the record's box at the same index, so x.boxes must have at
                    // least as many entries as TbRevenge.
                    foreach (var rec in CfgService._sheets.TbRevenge)
                    {
                        var idx =CfgService._sheets.TbRevenge.IndexOf(rec);
                        int times = rec.startNumberTimes;
                        itemData.atkTimes.Add(times);
                        itemData.rewardStatus.Add(itemData.userTimes >= times);
                        string icon = CfgService._sheets.TbBox.Find(box => x.boxes[idx].boxId == box.id).pictureNumber;
                        itemData.boxIcons.Add(icon);
                    }
                    // Picks the cost row whose winAtkNumber equals the player's current win count;
                    // for example, 2 wins selects the row with winAtkNumber 2.
                    var cost = CfgService._sheets.TbRevengeConsume.Find(c => c.winAtkNumber == itemData.userTimes);
                    itemData.costId = cost.currencyId;
                    itemData.costIcon = CfgService._sheets.TbCurrency.Of(cost.currencyId).pictureNumber;
                    itemData.costNum = cost.amount;

                    // Rows call back into InitView to rebuild both lists.
                    itemData.onSyn = InitView;
                    itemData.rewardDetails = new List<DataRevengeRewardDetail>();
                    // Reward details list every box on the record, with the display picture and
                    // count from its TbBox row, whatever the threshold.
                    x.boxes.ForEach(box =>
                    {
                        DataRevengeRewardDetail detailData = new DataRevengeRewardDetail();
                        var xlsbox = CfgService._sheets.TbBox.Find(b => b.id == box.boxId);
                        detailData.icon = xlsbox.displayPictureId;
                        detailData.num = xlsbox.displayNumber;
                        itemData.rewardDetails.Add(detailData);
                    });
                    list.Add(itemData);

                    
                    
                }
            
            });
            

            // The first build feeds the view through SetData; later builds update the existing
            // list in place.
            if (!isIntialized)
                view.SetChallengeRecords(list);
            else
                view.revangeListView.UpdateData(list);
        }

        public void SetCompleteRecords()
        {
            List<object> list = new List<object>();
            var now = DateTime.UtcNow;

            user.userRevange.ForEach(x =>
            {
                if (TimeUtils.Expired(x.endAt)){
                    if((new TimeSpan(24,0,0) - now.TimeOfDay).TotalSeconds > 0){
                        DataRevengeCompleteItemRender itemData = new DataRevengeCompleteItemRender();
                        itemData.id = x.id;
                        itemData.isAttacker = x.attackerFlag;
                        itemData.user = user.profile;
                        itemData.def = x.enemyInfo;

                        itemData.userTimes = x.attackerFlag ? x.attackerWinCount : x.defenderWinCount;
                        itemData.defTimes = x.attackerFlag ? x.defenderWinCount : x.attackerWinCount;
                        // A tie goes to the defender: with equal counts the player wins only when
                        // not the attacker. Otherwise the higher count wins, so 3 against 1 is a
                        // win.
                        if (itemData.userTimes == itemData.defTimes)
                            itemData.isWin = !x.attackerFlag;
                        else
                            itemData.isWin = itemData.userTimes > itemData.defTimes;
                        // Only winning rows get a claim callback; on losing rows onClaim is left
                        // unset.
                        if (itemData.isWin)
                            itemData.onClaim = ClaimReward;
                        itemData.boxes = x.boxes;
                        itemData.onSyn = InitView;
                        itemData.boxesStatus = new List<int>();
                        var xlsList = CfgService._sheets.TbRevenge;
                        // Box i is listed only when the combined wins of both sides reach the i-th
                        // TbRevenge threshold. For example, 1 + 2 = 3 against thresholds 1, 3, 5
                        // keeps the first two statuses. TbRevenge must have at least x.boxes.Count
                        // rows.
                        for (int i = 0; i < x.boxes.Count; i++)
                        {
                            if (itemData.userTimes + itemData.defTimes >= xlsList[i].startNumberTimes)
                            {
                                itemData.boxesStatus.Add(x.boxes[i].status);
                            }
                        }

                        list.Add(itemData);
                    }
                }
                
            });

            if (!isIntialized)
                view.SetCompleteRecords(list);
            else
                view.revangeCompleteListView.UpdateData(list);
        }

        /// <summary>
        /// Packs the row's id and next-attempt cost into a DataRevenge and dispatches it; the
        /// mediator does not spend the cost itself.
        /// </summary>
        void Revenge(DataRevengeChallengeItemRender itemData)
        {
            var data = new DataRevenge
            {
                revangeId = itemData.revangeId,
                costId = itemData.costId,
                costNum = itemData.costNum
            };

            dispatcher.Dispatch(RevengeEvent.Revenge, data);
        }

        /// <summary>
        /// Wraps the single rank in a list for the claim request.
        /// </summary>
        void ClaimReward(int revangeId, int rank)
        {
            var data = new DataClaimReward
            {
                revangeId = revangeId,
                rankList = new List<int>()
            };
            data.rankList.Add(rank);
            dispatcher.Dispatch(RevengeEvent.ClaimReward, data);
        }

        void ViewProfile(VoUserProfile profile)
        {
            // The profile uid is not dispatched directly: the dispatch is attached with AddOnce to
            // a StartTrigger added to the newly opened profile popup.
            Beast.Managers.PopupManager.Instance.Popup("UI/PlayerProfileView").AddComponent<Triggers.StartTrigger>().AddOnce(() => dispatcher.Dispatch(Arena.ArenaEvent.ViewProfile, profile.uid));
        }

        /// <summary>
        /// Claiming changes only completed records, so only that list is rebuilt.
        /// </summary>
        public void OnClaimSuccess()
        {
            SetCompleteRecords();
        }
    }
}
