/*
 * Mediates the stage-ready popup. On registration it subscribes to world events and to the view's
 * actions, fills the view from stage, user and config data, and mirrors the friend hero into the
 * global model. Hero slot 0 holds the player's hero and slot 1 the friend's. Equipment slots 0 and
 * 1 match positions 1 and 2 in requests and in the user's equipment list. Picking equipment is a
 * round trip: the slot is stored in HandleEquipmentIndex, a popup raises SelectEquipment or
 * RemoveEquipment, a ChangeEquipment request goes out, and the slot is redrawn only on
 * ChangeEquipmentSuccess.
 */
using System.Collections.Generic;
using Beast.Common;
using Beast.Data;
using Beast.MVC;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Beast.World
{
    public class WorldReadyViewMediator : Mediator
    {
        public WorldReadyViewMediator()
        { }

        [Inject]
        public WorldReadyView view { get; set; }
        [Inject]
        public StageModel model { get; set; }
        [Inject]
        public BattleModel battleModel { get; set; }
        [Inject]
        public WorldModel worldModel { get; set; }
        [Inject]
        public GlobalModel globalModel { get; set; }
        [Inject]
        public SNSService sns { get; set; }
        [Inject]
        public UserModel user { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            AddEventListener();
            InitView();
            // Copies the stage's friend hero into the global model, even when it is null.
            globalModel.FriendHero = model.friendHero;
            isInitialized = true;
        }

        /// <summary>
        /// Set after the first InitView, so OnEnable does nothing until OnRegister has run.
        /// </summary>
        bool isInitialized;

        /// <summary>The popup is kept for the next stage: it shows the stage chosen now.</summary>
        void OnEnable()
        {
            // ResetView runs first so slots and rows from the previous stage are cleared before
            // InitView fills them.
            if (isInitialized) { view.ResetView(); InitView(); }
        }

        public override void OnRemove()
        {
            // Removes exactly the six dispatcher listeners and three view actions that
            // AddEventListener adds; the two lists must change together.
            base.OnRemove();
            dispatcher.RemoveListener(WorldEvent.SelectEquipment, OnSelectEquipment);
            dispatcher.RemoveListener(WorldEvent.SelectHero, OnSelectHero);
            dispatcher.RemoveListener(GlobalEvent.SelectFriendHero, OnSelectFriendHero);
            dispatcher.RemoveListener(WorldEvent.RemoveEquipment, OnRemoveEquipment);
            dispatcher.RemoveListener(WorldEvent.RemoveHero, OnRemoveHero);
            dispatcher.RemoveListener(WorldEvent.ChangeEquipmentSuccess, OnChangeEquipmentSuccess);
            view.OnAddEquipment -= ShowEquipmentSelectPopup;
            view.OnAddHero -= ShowHeroSelectPopup;
            view.OnGo -= OnGo;
        }

        void AddEventListener()
        {
            dispatcher.AddListener(WorldEvent.SelectEquipment, OnSelectEquipment);
            dispatcher.AddListener(WorldEvent.SelectHero, OnSelectHero);
            dispatcher.AddListener(GlobalEvent.SelectFriendHero, OnSelectFriendHero);
            dispatcher.AddListener(WorldEvent.RemoveEquipment, OnRemoveEquipment);
            dispatcher.AddListener(WorldEvent.RemoveHero, OnRemoveHero);
            dispatcher.AddListener(WorldEvent.ChangeEquipmentSuccess, OnChangeEquipmentSuccess);
            view.OnAddEquipment += ShowEquipmentSelectPopup;
            view.OnAddHero += ShowHeroSelectPopup;
            view.OnGo += OnGo;
        }

        /// <summary>
        /// Redraws the stage panel, hero slot 0 and both equipment slots from the current models.
        /// </summary>
        void InitView()
        {
            ShowStageDetail();
            SetSelectedHero();
            SetSelectEquipment();
            SetTargets();
        }

        void ShowStageDetail()
        {
            view.SetStageName(model.Stage.name.ToString());
            var targetTime = model.Stage.stageTimeLimit;
            // The TbPlay row supplies only the mode name shown on the panel.
            var xlsPlay = CfgService._sheets.TbPlay.Find(x => x.id == model.Stage.playId);

            // Time mode shows only the timer panel. Every other mode builds rows keyed by the
            // stage's goalId: from TbTarget for Target and from TbLimitation for all remaining
            // modes.
            switch (model.Stage.playId)
            {
                case BattlePlayType.Time:
                    view.SetTimeAttck(xlsPlay.name, targetTime);
                    break;
                default:
                    List<DataTargetRender> datas = new List<DataTargetRender>();
                    if (model.Stage.playId == BattlePlayType.Target)//目标模式
                    {
                        // Each matching target row becomes one render entry with its type,
                        // resource, icon and amount.
                        var xlsTargets = CfgService._sheets.TbTarget.FindAll(x => x.goalId == model.Stage.goalId);
                        xlsTargets.ForEach((x) =>
                        {
                            var data = new DataTargetRender();
                            data.type = x.resType;
                            data.resId = x.resId;
                            data.icon = x.iconNumber;
                            data.num = x.amount;
                            datas.Add(data);
                        });
                        view.SetTargetAttack(xlsPlay.name, targetTime, datas);
                    }
                    else
                    {
                        var xlsLimits = CfgService._sheets.TbLimitation.FindAll(x => x.goalId == model.Stage.goalId);
                        xlsLimits.ForEach((x) =>
                        {
                            // Only limitation rows whose display is 1 are shown. Their entries
                            // carry the valid id with type 1, no icon and a count of 0.
                            if (x.display == 1)
                            {
                                var data = new DataTargetRender();
                                data.type = 1;
                                data.resId = x.validId;
                                data.icon = string.Empty;
                                data.num = 0;
                                datas.Add(data);
                            }
                        });
                        view.SetLimitAttack(xlsPlay.name, targetTime, datas);
                    }
                    break;
            }
        }

        void ShowEquipmentSelectPopup(int index)
        {
            // Must be stored before the popup opens, because the select, remove and success
            // handlers read it later to know which slot they act on.
            model.HandleEquipmentIndex = index;
            dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/WorldEuipmentSelectPopup");
        }

        void ShowHeroSelectPopup(int index)
        {
            // Slot 1 is the friend slot and needs an SNS login; any other index opens the player's
            // own hero list.
            if (index == 1)
            {
                if (sns.isLogin)
                {
                    dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/FriendHeroView");
                }
                else
                {
                    dispatcher.Dispatch(GlobalEvent.Notification, "Please login facebook first!");
                }
            }
            else
            {
                dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/WorldHeroSelectPopup");
            }
        }

        void OnGo()
        {
            // Hearts are checked first. With 0 or fewer, the player gets an OK/Cancel dialog whose
            // callback opens the heart shop only on Yes, and no battle starts.
            if (user.heart.amount <= 0)
            {
                var content = "Lack of heart, whether to jump to the store to buy heart?";
                var body = new NSBody();
                body.style = NSStyle.OK_CANCEL;
                body.content = content;
                body.callback = (s) =>
                {
                    if (s != NSStyle.Yes) return;
                    dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/HeartShopView");
                };
                dispatcher.Dispatch(GlobalEvent.Notification, body);
                return;
            }
            // A hero in slot 0 is required; the friend hero is optional.
            if (model.Hero != null)
            {
                // Go is disabled while the heart animation plays so it cannot be pressed again.
                // The completion callback enables it again and then builds the start request.
                view.goBtn.enabled = false;
                view.heartMoveEffect.Play(() => {
                    view.goBtn.enabled = true;
                    var battleStart = new DataBattleStart();
                    battleStart.heroId = model.Hero.id;
                    battleStart.stageId = model.StageId;
                    // The assist id is set only when a friend hero was chosen; otherwise it keeps
                    // its default.
                    if (model.friendHero != null)
                    {
                        battleStart.assistHeroId = model.friendHero.id;
                    }
                    dispatcher.Dispatch(WorldEvent.BattleStart, battleStart);
                });               
            }
            else
            {
                dispatcher.Dispatch(GlobalEvent.Notification, "Please add heroes to you battle team.");
            }
        }

        void OnChangeEquipmentSuccess()
        {
            // Stage equipment is refreshed from list entries 0 and 1, while the slot to redraw is
            // found by pos. The code relies on entries [0] and [1] having pos 1 and 2.
            model.Equipment1 = user.worldEquipments[0].equipment;
            model.Equipment2 = user.worldEquipments[1].equipment;
            // Only the slot recorded in HandleEquipmentIndex is redrawn: 0 reads pos 1 and any
            // other value reads pos 2. An empty position clears that slot.
            if (model.HandleEquipmentIndex == 0)
            {
                var equipment = user.worldEquipments.Find(x=>x.pos ==1).equipment;
                if (equipment != null)
                {
                    var display = model.EquipmentDisplay(equipment.itemId);
                    view.SetEquipment(0, display, equipment.level);
                }
                else
                {
                    view.RemoveEquipment(model.HandleEquipmentIndex);
                }
            }
            else
            {
                var equipment = user.worldEquipments.Find(x=>x.pos ==2).equipment;
                if (equipment != null)
                {
                    var display = model.EquipmentDisplay(equipment.itemId);
                    view.SetEquipment(1, display, equipment.level);
                }
                else
                {
                    view.RemoveEquipment(model.HandleEquipmentIndex);
                }
            }
        }

        /// <summary>
        /// Turns a chosen equipment into a ChangeEquipment request for the slot in
        /// HandleEquipmentIndex; the view is not touched until ChangeEquipmentSuccess.
        /// </summary>
        void OnSelectEquipment(IEvent e)
        {
            var req = new ChangeEquipmentData();
            var equipment = e.data as VoUserEquipment;
            var display = model.EquipmentDisplay(equipment.itemId);
            if (model.HandleEquipmentIndex == 0)
            {
                req.pos = 1;
            }
            else
            {
                req.pos = 2;
            }
            req.equipmentId = equipment.id;
            Debug.Log("add pos" + req.pos);
            dispatcher.Dispatch(WorldEvent.ChangeEquipment, req);
        }

        void OnRemoveEquipment()
        {
            var req = new ChangeEquipmentData();
            if (model.HandleEquipmentIndex == 0)
            {
                req.pos = 1;
                // An equipmentId of -1 asks for the position to be emptied.
                req.equipmentId = -1;
            }
            else
            {
                req.pos = 2;
                req.equipmentId = -1;
            }
            Debug.Log("remove pos" + req.pos);
            dispatcher.Dispatch(WorldEvent.ChangeEquipment, req);
        }

        void OnSelectHero(IEvent e)
        {
            // Set from the hero select popup's SelectHero event. The card shows after the view's
            // delay, while the effect plays at once.
            model.Hero = e.data as VoUserHero;
            int index = 0;
            view.SetHero(index, model.Hero);
            view.ShowMyHeroEffect();
        }

        void OnSelectFriendHero(IEvent e)
        {
            // The friend hero is kept in both models so the global copy matches the stage one.
            model.friendHero = e.data as VoUserHero;
            globalModel.FriendHero = e.data as VoUserHero;
            int index = 1;
            view.SetHero(index, model.friendHero);
            view.ShowFriendHeroEffect();
        }

        void OnRemoveHero()
        {
            // Clears only the player's hero; the friend in slot 1 stays.
            model.Hero = null;
            int index = 0;
            view.RemoveHero(index);
        }

        /// <summary>
        /// Restores slot 0 from the model when the popup is built; with no hero in the model the
        /// card is left as it is.
        /// </summary>
        void SetSelectedHero()
        {
            if (model.Hero != null)
            {
                int index = 0;
                view.SetHero(index, model.Hero);
            }
        }

        void SetSelectEquipment()
        {

            // Each slot is drawn only when its list entry holds equipment; empty slots keep the
            // add icon shown by ResetView.
            if (user.worldEquipments[0].equipment != null)
            {
                var equipment = user.worldEquipments.Find(x=>x.pos == 1).equipment;
                var display = model.EquipmentDisplay(equipment.itemId);
                view.SetEquipment(0, display, equipment.level);
            }
            if (user.worldEquipments[1].equipment != null)
            {
                var equipment = user.worldEquipments.Find(x=>x.pos ==2).equipment;
                var display = model.EquipmentDisplay(equipment.itemId);
                view.SetEquipment(1, display, equipment.level);
            }
            // The stage copies are set in every case, so a null entry clears the stage's equipment
            // for that slot.
            model.Equipment1 = user.worldEquipments[0].equipment;
            model.Equipment2 = user.worldEquipments[1].equipment;
        }

        void SetTargets()
        {
        }
    }
}
