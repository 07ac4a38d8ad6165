/*
 * Connects the arena screen to the user, arena, reward and config data. On register it subscribes
 * to dispatcher events and to the view's buttons and slot callbacks, then fills the view with the
 * team, equipment, grade, rank, reward state and lock state. Player actions leave as dispatcher
 * events, such as popups, battle start, claim, slot unlock and hero selection. Success events come
 * back and refresh or animate the view. The place and pos fields remember the last slot acted on,
 * so the matching success handler can animate that slot. Grade and reward rows come from the
 * TbRankdata sheet, where the row with id rank+1 is the user's next grade.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Beast.Common;
using Beast.Data;
using Beast.i18n;
using Beast.MVC;
using Beast.Managers;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using UnityEngine.Events;

namespace Beast.Arena
{
    public class ArenaMediator : Mediator
    {
        /// <summary>
        /// Set in OnRegister, so OnEnable repeats the setup only after OnRegister has run.
        /// </summary>
        private bool isInitialized = false;
        /// <summary>
        /// Slot status value that means locked; any other status counts as unlocked in
        /// SetArenaEquipments and OnUnLockEquipmentSlot.
        /// </summary>
        private const int LOCK = 0;
        /// <summary>
        /// Compared with XlsEquipmentUnlock.type to pick the arena's unlock rows out of the shared
        /// sheet.
        /// </summary>
        private const int ARENA_TYPE = 1;
        /// <summary>
        /// Slot number of the last unlock request, read by UnlockSuccess to choose which effect to
        /// play.
        /// </summary>
        private int place;
        /// <summary>
        /// 1-based hero slot from the last OnAddHero; ChangeHeroSuccess subtracts one from it to
        /// index the view's effect list.
        /// </summary>
        private int  pos;
        [Inject]
        public ArenaView view { get; set; }
        [Inject]
        public UserModel userModel { get; set; }

        [Inject]
        public ArenaModel arenaModel { get; set; }

        [Inject]
        public RewardModel rewardModel { get; set; }
        
        [Inject]
        public GlobalModel global { get; set; }

        [Inject]
        public CfgService cfgService { get; set; }
        public override void OnRegister()
        {
            base.OnRegister();
            isInitialized = true;
            dispatcher.AddListener(GlobalEvent.UserUpdateArenaEquipments,SetArenaEquipments);
            dispatcher.AddListener(GlobalEvent.UserUpdateHeroTeam, UpdateArenaTeam);
            dispatcher.AddListener(GlobalEvent.UserUpdateArena, SetGradeInfo);
            dispatcher.AddListener(ArenaEvent.UnlockEquipmentSlotSuccess,UnlockSuccess);
            dispatcher.AddListener(GlobalEvent.ClaimSuccess, SetCurrentRewardState);
            dispatcher.AddListener(ArenaEvent.ChangeHeroSuccess,ChangeHeroSuccess);
            view.rewardClaimBtn.onClick.AddListener(ClaimReward);
            view.rankBtn.onClick.AddListener(OnShowRank);
            view.startBtn.onClick.AddListener(OnBattleStart);
            view.heroSlots.ForEach(x => x.OnAddHero+=OnAddHero);
            view.showRewardListBtn.onClick.AddListener(OnShowRewardList);
            view.hideRewardListBtn.onClick.AddListener(OnHideRewardList);
            view.equipmentSlots.ForEach(x =>
            {
                x.OnAddEquipment += OnAddEquipment;
                x.OnUnlock += OnUnLockEquipmentSlot;
            });
            view.revangeBtn.onClick.AddListener(OnShowRevange);
            dispatcher.AddListener(GlobalEvent.ShowCreateEgg,ShowCreateEgg);
            
            // Runs after every listener is attached, and only then are the current rank and score
            // copied into the global model.
            Initialized();
            global.ArenaRank = userModel.arena.rank;
            global.ArenaScore = userModel.arena.score;
        }

        public override void OnRemove()
        {
            base.OnRemove();
            dispatcher.RemoveListener(GlobalEvent.UserUpdateArenaEquipments,SetArenaEquipments);
            dispatcher.RemoveListener(GlobalEvent.UserUpdateHeroTeam, UpdateArenaTeam);
            dispatcher.RemoveListener(ArenaEvent.UnlockEquipmentSlotSuccess,UnlockSuccess);
            dispatcher.RemoveListener(ArenaEvent.ChangeHeroSuccess,ChangeHeroSuccess);
            dispatcher.RemoveListener(GlobalEvent.ClaimSuccess, SetCurrentRewardState);
            dispatcher.RemoveListener(GlobalEvent.UserUpdateArena, SetGradeInfo);
            
            
            view.rewardClaimBtn.onClick.RemoveListener(ClaimReward);
            view.rankBtn.onClick.RemoveListener(OnShowRank);
            view.startBtn.onClick.RemoveListener(OnBattleStart);
            view.heroSlots.ForEach(x => x.OnAddHero-=OnAddHero);
            view.showRewardListBtn.onClick.RemoveListener(OnShowRewardList);
            view.hideRewardListBtn.onClick.RemoveListener(OnHideRewardList);
            view.equipmentSlots.ForEach(x =>
            {
                x.OnAddEquipment -= OnAddEquipment;
                x.OnUnlock -= OnUnLockEquipmentSlot;
            });
            // Removes every listener on the revenge button, not only OnShowRevange.
            view.revangeBtn.onClick.RemoveAllListeners();
            
            dispatcher.RemoveListener(GlobalEvent.ShowCreateEgg,ShowCreateEgg);
        }

        /// <summary>
        /// Fills each part of the view from the current models; it runs on register and again each
        /// time the screen is re-enabled.
        /// </summary>
        private void Initialized()
        {
      
            SetArenaTeam();
            SetArenaEquipments();
            SetGradeInfo();
            SetRank();
            SetCurrentRewardState();
            // The star flight plays whenever the global star count is positive; the count is not
            // changed here.
            if (global.ArenaGotStar>0)
            {
                Debug.Log("Show arena go star");
                view.PlayStarMoveEffect(global.ArenaGotStar);
            }
            
            // Runs last because it overwrites global.LastAccountLevel, which decides whether the
            // unlock effect plays.
            SetArenaLockInfo();
        }

        /// <summary>
        /// Unity message; when the screen is shown again, the view is rebuilt so that it shows data
        /// that changed while the screen was hidden.
        /// </summary>
        private void OnEnable()
        {
            if (isInitialized)
            {
                Initialized();
                global.ArenaRank = userModel.arena.rank;
                global.ArenaScore = userModel.arena.score;
            }
        }

        private void SetHints()
        {
            
        }

        private void OnShowRank()
        {
            dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/RankPopup");
        }

        private void OnShowRevange()
        {
            dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/RevengeView");
        }

        private void OnShowRewardList()
        {
            GameObject go = view.rewardListHost.gameObject;
            PopupManager.Instance.Popup(go,go.transform.parent.transform);
            // The list is rebuilt on every open, after the host has been popped up under its own
            // parent transform.
            SetRewardList();
        }

        private void OnHideRewardList()
        {
            PopupManager.Instance.Hide(view.rewardListHost);
        }

        /// <summary>
        /// Checks that at least one slot holds a hero, then that the user has at least one heart;
        /// each failed check shows a notice instead.
        /// </summary>
        private void OnBattleStart()
        {
            if (userModel.heroTeam.Any(x=>x.hero!=null))
            {
                if (userModel.heart.amount>0)
                {
                    // The button stays disabled while the heart animation runs, so repeated taps
                    // can't queue a second BattleStart; the callback re-enables it just before
                    // dispatching.
                    view.startBtn.enabled = false;
                    view.heartMoveEffect.Play(() =>
                    {
                        view.startBtn.enabled = true;
                        dispatcher.Dispatch(ArenaEvent.BattleStart);
                    });
                }
                else
                {
                    string content = "Lack of heart, whether to jump to the store to buy heart?";
                    NSBody body= new NSBody{style = NSStyle.YES_NO_CROSS|NSStyle.AUTO_DISSMISS,content = content,callback = (NSStyle s)=>
                    {
                        // Only a Yes answer opens the heart shop; any other style, such as the
                        // cross, closes without action.
                        if (s != NSStyle.Yes) return;
                        dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/HeartShopView");
                        
                    }};
                    dispatcher.Dispatch(GlobalEvent.Notification,body);
                }
            }
            else
            {
                dispatcher.Dispatch(GlobalEvent.Notification,"popup.arena.least.hero.arena".i18n());
            }
        }

        /// <summary>
        /// Picks one of three states: a claimable reward shows the claim button; otherwise, if a
        /// row with id rank+1 exists, the show button and a preview of that grade's rewards appear;
        /// if not, the no-claim image appears. Example: at rank 3 with nothing to claim, rows with
        /// id 4 fill the preview.
        /// </summary>
        private void SetCurrentRewardState()
        {
            var rankReward=  userModel.arenaRewards;
            VoUserReward reward= rewardModel.GetClaimUserArenaRankReward();
            if (reward!=null)//可领取本周奖励
            {
                view.rewardClaimBtn.gameObject.SetActive(true);
                view.rewardShowBtn.gameObject.SetActive(false);
                view.noClaimImage.gameObject.SetActive(false);

            }
            else
            {
                VoUserArena arena = userModel.arena;
              
                var rankInfo= cfgService.sheets.TbRankdata.Find(x => x.id == arena.rank+1);
                if (rankInfo!=null)//可领取下周奖励
                {
                    view.rewardClaimBtn.gameObject.SetActive(false);
                    view.rewardShowBtn.gameObject.SetActive(true);
                    view.noClaimImage.gameObject.SetActive(false);
                }
                else//还获得不了奖励
                {
                    view.rewardClaimBtn.gameObject.SetActive(false);
                    view.rewardShowBtn.gameObject.SetActive(false);
                    view.noClaimImage.gameObject.SetActive(true);
                }
                // All rows with the next grade's id are collected because one grade can carry two
                // reward rows; the first two become reward1 and reward2, and any further rows are
                // ignored.
                List<XlsRankdata> rankInfos= rankInfo == null ? new List<XlsRankdata>() : cfgService.sheets.TbRankdata.FindAll(x => x.id==rankInfo.id);
                if (rankInfos.Count>0)
                {
                    DataRandkReward dataReward = new DataRandkReward();
                    ShowItemData data1 = new ShowItemData();
                    data1.displayType = rankInfos[0].displayType;
                    data1.amount = rankInfos[0].numberId;
                    data1.itemImage = data1.heroImage = rankInfos[0].displayId;
                    dataReward.reward1 = data1;
                    dataReward.des = rankInfos[0].nameEn;
                    if (rankInfos.Count>1)
                    {
                        ShowItemData data2 = new ShowItemData();
                        data2.displayType = rankInfos[1].displayType;
                        data2.amount = rankInfos[1].numberId;
                        data2.itemImage = data2.heroImage = rankInfos[1].displayId;
                        dataReward.reward2 = data2;
                    }

                    // Find returned the first matching row, so this is the same row as
                    // rankInfos[0].
                    dataReward.gradePicture = rankInfo.pictureNumber;
                    view.SetCurrentReward(dataReward);
                }
              
            }
        }

        /// <summary>
        /// Asks the reward model again at click time, and sends the claimable reward's rank; if
        /// nothing can be claimed, nothing is sent.
        /// </summary>
        private void ClaimReward()
        {
            var rankReward=  userModel.arenaRewards;
            VoUserReward reward= rewardModel.GetClaimUserArenaRankReward();
            if (reward!=null)
            {
                dispatcher.Dispatch(ArenaEvent.ClaimRankReward,reward.rank);
            }
        }

        /// <summary>
        /// Builds one list entry for each grade id from 2 up to the highest id, with one or two
        /// rewards, a name, a picture and the grade's start score.
        /// </summary>
        private void SetRewardList()
        {
            List<object> datas = new List<object>();
            List<XlsRankdata> sheet= cfgService.sheets.TbRankdata;
            List<XlsRewardObject> rewardObjects = cfgService.sheets.TbRewardObject;
            // Sorts the shared sheet in place so that Last() gives the highest id; every other
            // reader of TbRankdata then sees the sorted order.
            cfgService.sheets.TbRankdata.Sort((x, y) => x.id.CompareTo(y.id));
            int maxId = cfgService.sheets.TbRankdata.Last().id;
           
           
            // Starts at id 2, so grade 1 never appears, and ids without rows are skipped. Example:
            // ids 1, 2, 2, 3 give an entry for 2 with two rewards and an entry for 3 with one.
            for (int i = 2; i <= maxId; i++)
            {
                List<XlsRankdata> rankInfo= cfgService.sheets.TbRankdata.FindAll(rank => rank.id==i);
                if (rankInfo.Count>0)
                {
                    DataRandkReward dataReward = new DataRandkReward();
                    ShowItemData data1 = new ShowItemData();
                    data1.displayType = rankInfo[0].displayType;
                    data1.amount = rankInfo[0].numberId;
                    data1.itemImage = data1.heroImage = rankInfo[0].displayId;
                    dataReward.reward1 = data1;
                    if (rankInfo.Count>1)
                    {
                        ShowItemData data2 = new ShowItemData();
                        data2.displayType = rankInfo[1].displayType;
                        data2.amount = rankInfo[1].numberId;
                        data2.itemImage = data2.heroImage = rankInfo[1].displayId;
                        dataReward.reward2 = data2;
                    }
                
                    dataReward.des = rankInfo[0].nameEn;
                    dataReward.gradePicture = rankInfo[0].pictureNumber;
                    dataReward.score = rankInfo[0].start;
                    datas.Add(dataReward);
                }
                
            }
            view.SetRewardList(datas);
        }

        /// <summary>
        /// The current grade row uses the rank clamped to at least 1, so rank 0 shows grade 1. When
        /// a next grade exists, its start and end are passed as the progress range; otherwise the
        /// view's defaults of 0 and 1 apply, so the bar shows the raw score.
        /// </summary>
        private void SetGradeInfo()
        {
            VoUserArena userArena = userModel.arena;

            var rankInfo= cfgService.sheets.TbRankdata.Find(x => x.id == Mathf.Max(userArena.rank, 1));
            var nextRankInfo= cfgService.sheets.TbRankdata.Find(x => x.id == userArena.rank+1);
            if (nextRankInfo!=null)
            {
                view.SetGradeInfo(rankInfo.nameEn,rankInfo.pictureNumber,userArena.score,rankInfo.start, rankInfo.end);
            }
            else
            {
                view.SetGradeInfo(rankInfo.nameEn,rankInfo.pictureNumber,userArena.score);
            }
         
        }

        private void SetRank()
        {
            view.SetRank(userModel.arena.ranking);
        }

        private void SetArenaTeam()
        {
            view.SetHeroes(userModel.heroTeam);
        }
        private void UpdateArenaTeam()
        {
            // Unlike SetArenaTeam, this goes through the view's delayed update.
            view.UpdateHeroes(userModel.heroTeam);
        }
        private void SetArenaEquipments()
        {
            // Unlocked slots are drawn as equipment; each locked slot instead gets the arena
            // unlock row whose place equals the slot's pos.
            var equipments = userModel.arenaEquipments.FindAll(x => x.status != LOCK);
          
            view.SetEquipments(equipments);
          
          userModel.arenaEquipments.ForEach(x =>
            {
                if (x.status==LOCK)
                {
                   XlsEquipmentUnlock info= cfgService.sheets.TbEquipmentUnlock.Find(info=>info.place==x.pos&&info.type==ARENA_TYPE);
                    view.SetEquipemtUnlockInfos(info);
                }
                
            });
        }

        private void SetArenaLockInfo()
        {
            // The lock overlay shows while the account level is below the unlock level.
            view.SetArenaLock(userModel.profile.level<global.ArenaUnlockLevel);
            
            // unlock
            if (userModel.profile.level>=global.ArenaUnlockLevel&&global.LastAccountLevel<global.ArenaUnlockLevel)
            {
                view.PlayArenaUnlockEffect();
                
            }

            global.LastAccountLevel = userModel.profile.level;
        }
        private void OnAddEquipment(VoUserEquipmentSlot vo)
        {
            if (vo!=null)
            {
                // The slot position is stored before the popup opens, so the popup knows which
                // slot to fill; a null slot is ignored.
                arenaModel.equipment.selectedSlot = vo.pos;
                dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/EquipmentSelectPopup");
            }
        }

        private void OnUnLockEquipmentSlot(XlsEquipmentUnlock info)
        {
            // Requests need a positive number on the unlock row, and slots unlock in order: place
            // 1 or lower always passes, and any other place needs slot place-1 present and not
            // locked. Example: asking for place 3 while slot 2 is locked only shows the notice.
            if (info!=null&&info.number>0)
            {
                var vo= userModel.arenaEquipments.Find(x => x.pos == info.place-1);
                if (info.place<=1||vo!=null&&vo.status!=LOCK)
                {
                    dispatcher.Dispatch(ArenaEvent.UnlockEquipmentSlot,info.place);
                    Debug.Log("unclock"+info.place);
                    place = info.place;
                }
                else
                {
                    dispatcher.Dispatch(GlobalEvent.Notification, "Please unlock previous slot first!");

                  
                }
            }
        }

        private void UnlockSuccess()
        {
            Debug.Log("unlock equipment success,slot:"+place);
            // Uses the place of the most recent request; the view has effects only for places 3
            // and 4.
            view.ShowUnlockEffct(place);
            
        }
        private void OnAddHero(VoUserHeroSlot vo)
        {
            // A null slot shows a coming-soon notice; otherwise the position goes to the arena
            // model for the selection popup and to pos for the success effect.
            if (vo!=null)
            {
                arenaModel.hero.selectedSlot = vo.pos;
             
                pos = vo.pos;
                Debug.Log("Hero pos" + vo.pos);
                dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/HeroSelectPopup");
            }
            else
            {
                dispatcher.Dispatch(GlobalEvent.Notification, "Coming Soon...");
            }
        }

        private void ChangeHeroSuccess()
        {
            Debug.Log("success Hero pos" + (pos-1));
            Debug.Log("slot pos" + arenaModel.hero.selectedSlot);
            // pos is 1-based and the view's effect list is 0-based, so slot 1 plays effect 0.
            view.ShowHeroEffect(pos-1);
        }
        private void ShowCreateEgg(IEvent e)
        {
            // The event data must be a string; it is passed to the view as the egg's icon.
            view.PlayCreateEgg((string)e.data);
        }
    }
}
