/*
 * Builds the achievement and quest lists that QuestView shows, from the user's task records and
 * the task config sheets, and reacts to clicks on their rows. On registration both lists are built
 * once and handed to the view. Row clicks arrive through each list's dispatcher: "Claim" sends a
 * ClaimReward request, and "Go" hides the view and jumps to another screen. The clicked row and
 * its kind are kept in fields, so that when ClaimRewardSuccess arrives later, only that row is
 * rebuilt from fresh user data and replaced at its list index.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using Beast.Common;
using Beast.Data;
using System.Linq;
using System;

namespace Beast.Quest
{
    public class QuestViewMediator : Beast.MVC.Mediator
    {
        [Inject]
        public QuestView view { get; set; }

        [Inject]
        public UserModel user { get; set; }

        /// <summary>
        /// Kind of the most recent claim, ACHIEVEMENT or QUEST, which UpdateItem reads to choose
        /// the list to refresh. Its initial value is 0, and UpdateItem treats that like QUEST.
        /// </summary>
        private int rewardType ;
        private static int ACHIEVEMENT = 1;
        private static int QUEST = 2;

        /// <summary>
        /// Last achievement row received from the view's dispatcher; its id picks the row that
        /// UpdateAchievementItem rebuilds.
        /// </summary>
        DataAchievementItemRender  achievement;

        /// <summary>
        /// Last quest row received; it supplies the id and the remaining seconds that
        /// UpdateQuestItem reuses.
        /// </summary>
        DataQuestItemRender quest;

        public QuestViewMediator() { }

        public override void OnRegister()
        {
            base.OnRegister();

            // Both lists are filled before the listeners below are attached, so the index lookups
            // in the Update methods always have a list to scan.
            InitAchievements();
            InitQuests();
        
            view.achievements.dispatcher.AddListener(OnAchievementsDispatch);
            view.quests.dispatcher.AddListener(OnQuestsDispatch);

            // UpdateItem runs after each accepted claim and refreshes the row that was claimed
            // last.
            dispatcher.AddListener(QuestEvent.ClaimRewardSuccess,UpdateItem);
        }

        public override void OnRemove()
        {
            base.OnRemove();

            // RemoveAllListeners clears every listener on the two view dispatchers, not only the
            // handlers added in OnRegister.
            view.achievements.dispatcher.RemoveAllListeners();
            view.quests.dispatcher.RemoveAllListeners();

            dispatcher.RemoveListener(QuestEvent.ClaimRewardSuccess,UpdateItem) ;
        }


        void OnAchievementsDispatch(string type,object data)
        {
             // The row is stored before the type check, so any event from the achievement list,
             // not only Claim, replaces the remembered achievement.
             achievement = data as DataAchievementItemRender;

            if(type == "Claim"){
                //请求领取成就
                rewardType =ACHIEVEMENT ;

                // Only the reward id is sent, but the achievement field and rewardType stay set so
                // the success event can find the row again.
                dispatcher.Dispatch(QuestEvent.ClaimReward,achievement.rewardId);
            }
        }

        void OnQuestsDispatch(string type, object data)
        {
             // As with achievements, every event from the quest list replaces the remembered
             // quest, including "Go".
             quest = data as DataQuestItemRender;

            if(type == "Claim"){
                //请求领取
                rewardType =QUEST ;
                dispatcher.Dispatch(QuestEvent.ClaimReward,quest.rewardId);
            }
        
            // "Go" hides the view first and then routes by taskId. Ids 12, 14, 16, 18, 20 and 22
            // jump to the world; 13, 17 and 21 jump to the arena; 15, 19 and 23 jump to the arena
            // and also pop up UI/RevengeView. Any other taskId only hides the view.
            if(type == "Go")
            {
                int taskId =quest.taskId;
                view.Hide(null,true);
                if(taskId == 12)
                {
                    dispatcher.Dispatch(GlobalEvent.JumpToWorld);
                }
                else if(taskId == 14)
                {
                    dispatcher.Dispatch(GlobalEvent.JumpToWorld);
                }
                else if(taskId == 16)
                {
                    dispatcher.Dispatch(GlobalEvent.JumpToWorld);
                }
                else if(taskId == 18)
                {
                    dispatcher.Dispatch(GlobalEvent.JumpToWorld);
                }
                else if(taskId == 20)
                {
                    dispatcher.Dispatch(GlobalEvent.JumpToWorld);
                }
                else if(taskId == 22)
                {
                    dispatcher.Dispatch(GlobalEvent.JumpToWorld);
                }

                else if(taskId == 13)
                {
                    dispatcher.Dispatch(GlobalEvent.JumpToArena);
                }
                else if(taskId == 17)
                {
                    dispatcher.Dispatch(GlobalEvent.JumpToArena);
                }
                else if(taskId == 21)
                {
                    dispatcher.Dispatch(GlobalEvent.JumpToArena);
                }
                else if(taskId == 15)
                {
                    dispatcher.Dispatch(GlobalEvent.JumpToArena);
                    dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/RevengeView");
                }
                else if(taskId == 19)
                {
                    dispatcher.Dispatch(GlobalEvent.JumpToArena);
                    dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/RevengeView");
                }
                else if(taskId == 23)
                {
                    dispatcher.Dispatch(GlobalEvent.JumpToArena);
                    dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/RevengeView");
                }

            }
        }

        /// <summary>
        /// Handler for ClaimRewardSuccess. It needs OnAchievementsDispatch or OnQuestsDispatch to
        /// have run first, so that rewardType and the remembered row are set.
        /// </summary>
        void  UpdateItem()
        {

            if(rewardType ==ACHIEVEMENT){
                UpdateAchievementItem();
            }else{
                UpdateQuestItem();
            }
        }

        void UpdateAchievementItem()
        {
            // Scans every user achievement and rebuilds a render for each one whose id equals the
            // remembered row's id. The lambda parameter shadows the field, which is why
            // this.achievement is used.
            user.achievements.ForEach(achievement =>{
                if(achievement.id == this.achievement.id){
                    
                    DataAchievementItemRender render = new DataAchievementItemRender();
                    // Every success-data row with this task id is fetched. The first row supplies
                    // the text, icon, type and repeat count, and a second row, if present, adds
                    // one more reward item. Rows beyond the second are ignored, and at least one
                    // row must exist because cfgs[0] is read unconditionally.
                    var cfgs = CfgService._sheets.TbTaskSuccessData.FindAll(x=>x.id == achievement.taskId);
                    var cfg = cfgs[0];

                    render.id = achievement.id;
                    render.title = cfg.nameEn;
                    render.des = cfg.description;
                    render.items = new List<ShowItemData>();
                    var item = new ShowItemData();
                    item.displayType = cfg.displayType;
                    item.itemImage = cfg.displayIconId;
                    item.amount = cfg.displayNumber;
                    render.icon = cfg.pictureNumber;


                    render.items.Add(item);
                    if(cfgs.Count >1)
                    {
                        item = new ShowItemData();
                        var cfg2 = cfgs[1];
                        item.displayType = cfg2.displayType; 
                        item.itemImage = cfg2.displayIconId; 
                        item.amount = cfg2.displayNumber; 
                        render.items.Add(item);
                    }
                    
                    render.type = cfg.type;
                    render.rewardId = achievement.taskRewardId;
                    // Status precedence: an unclaimed completion gives CLAIM; otherwise a
                    // completion count equal to repeatTimes gives CLAIMED; otherwise a jump
                    // description other than "none" gives GO. If none of these match, status keeps
                    // the render's default. For example, completed 3 and rewarded 2 gives CLAIM
                    // even when repeatTimes is 3.
                    if(achievement.completedTimes > achievement.rewardedTimes)
                        render.status = AchievementItemRender.CLAIM_STATUS;
                    else if(achievement.completedTimes == cfg.repeatTimes)
                        render.status = AchievementItemRender.CLAIMED_STATUS;
                    else if(cfg.taskJumpDescription != "none")
                        render.status = AchievementItemRender.GO_STATUS;
                    
                    var demandCfg = CfgService._sheets.TbTaskDemand.Find(x=>x.taskId == achievement.taskId);

                    render.total = demandCfg.taskNumber;
                    // Progress comes from the first demand entry only, so taskDemandList must hold
                    // at least one entry.
                    render.current = achievement.taskDemandList[0].curNumber;

                    int listIdx=0;
                    // Finds the row's position in the list the view was given. With duplicate ids
                    // the last match wins, and if no id matches, index 0 is used.
                    for(int i=0;i<achievements.Count;++i){
                        if((achievements[i] as DataAchievementItemRender).id == this.achievement.id){
                            listIdx = i;
                        }
                    }

                    view.achievements.UpdateItem(listIdx,render);
                    
                }
            });
        }

        void UpdateQuestItem()
        {
            // Uses the same concatenation order as InitQuests, so this lookup works on the same
            // tasks that built quests.
            List<VoQuest> taskList = user.dailyTasks.Concat(user.mealTasks).Concat(user.eventTasks).ToList();

            taskList.ForEach(task =>{
                if(task.id == quest.id){
                    
                    DataQuestItemRender render = new DataQuestItemRender();
                    var cfgs = CfgService._sheets.TbTaskSuccessData.FindAll(x=>x.id == task.taskId);
                    var cfg = cfgs[0];

                    // seconds is copied from the clicked row rather than recomputed from the clock
                    // here.
                    render.seconds = quest.seconds;
                    render.id = task.id;
                    render.taskId = task.taskId;
                    render.title = cfg.nameEn;
                    render.des = cfg.description;
                    render.items = new List<ShowItemData>();
                    var item = new ShowItemData();
                    item.displayType = cfg.displayType;
                    item.itemImage = cfg.displayIconId;
                    item.amount = cfg.displayNumber;
                    render.taskIcon =cfg.pictureNumber;

                    render.items.Add(item);
                    if(cfgs.Count >1)
                    {
                        item = new ShowItemData();
                        var cfg2 = cfgs[1];
                        item.displayType = cfg2.displayType; 
                        item.itemImage = cfg2.displayIconId; 
                        item.amount = cfg2.displayNumber; 
                        render.items.Add(item);
                    }
                    
                    render.type = cfg.type;
                    render.rewardId = task.taskRewardId;
                    // Follows the achievement rules but adds a time limit. A claimable task shows
                    // EXPIRED once seconds is negative, and GO needs 0 <= seconds <
                    // effectiveTimeLong, otherwise EXPIRED.
                    if(task.completedTimes > task.rewardedTimes)
                        render.status = render.seconds>=0 ? QuestItemRender.CLAIM_STATUS :QuestItemRender.EXPIRED;
                    else if(task.completedTimes == cfg.repeatTimes)
                        render.status = QuestItemRender.CLAIMED_STATUS;
                    else if(cfg.taskJumpDescription != "none")
                        render.status = ( render.seconds>=0 && render.seconds<cfg.effectiveTimeLong ) ? QuestItemRender.GO_STATUS : QuestItemRender.EXPIRED;
                    
                    var demandCfg = CfgService._sheets.TbTaskDemand.Find(x=>x.taskId == task.taskId);
                    render.total = demandCfg.taskNumber;
                    render.current = task.taskDemandList[0].curNumber;

                    int listIdx=0;
                    for(int i=0;i<quests.Count;++i){
                        if((quests[i] as DataQuestItemRender).id == quest.id){
                            listIdx = i;
                        }
                    }

                   view.quests.UpdateItem(listIdx,render);
                    
                }
            });
        }

        /// <summary>
        /// Holds render objects in the exact order passed to the view's SetData; the Update methods
        /// use positions in these lists as view row indices.
        /// </summary>
        List<object> achievements;
        List<object> quests;
        /// <summary>
        /// Builds one achievement render per entry of user.achievements, in that order, and then
        /// hands the whole list to the view.
        /// </summary>
        void InitAchievements()
        {
            achievements = new List<object>();
            user.achievements.ForEach(achievement =>{
                DataAchievementItemRender render = new DataAchievementItemRender();
                var cfgs = CfgService._sheets.TbTaskSuccessData.FindAll(x=>x.id == achievement.taskId);
                var cfg = cfgs[0];

                render.id = achievement.id;
                render.title = cfg.nameEn;
                render.des = cfg.description;
                render.items = new List<ShowItemData>();
                var item = new ShowItemData();
                item.displayType = cfg.displayType;
                item.itemImage = cfg.displayIconId;
                item.amount = cfg.displayNumber;
                render.icon = cfg.pictureNumber;
                render.items.Add(item);
                if(cfgs.Count >1)
                {
                    item = new ShowItemData();
                    var cfg2 = cfgs[1];
                    item.displayType = cfg2.displayType; 
                    item.itemImage = cfg2.displayIconId; 
                    item.amount = cfg2.displayNumber; 
                    render.items.Add(item);
                }
                


                render.type = cfg.type;
                render.rewardId = achievement.taskRewardId;
                if(achievement.completedTimes > achievement.rewardedTimes)
                    render.status = AchievementItemRender.CLAIM_STATUS;
                else if(achievement.completedTimes == cfg.repeatTimes)
                    render.status = AchievementItemRender.CLAIMED_STATUS;
                else if(cfg.taskJumpDescription != "none")
                    render.status = AchievementItemRender.GO_STATUS;
                
                var demandCfg = CfgService._sheets.TbTaskDemand.Find(x=>x.taskId == achievement.taskId);

                render.total = demandCfg.taskNumber;
                render.current = achievement.taskDemandList[0].curNumber;

                achievements.Add(render);
            });

            view.achievements.SetData(achievements);
        }

        void InitQuests()
        {
            // Daily, meal and event tasks are shown as one list, in this order.
            List<VoQuest> taskList = user.dailyTasks.Concat(user.mealTasks).Concat(user.eventTasks).ToList();
            quests = new List<object>();
            taskList.ForEach(task =>{
                DataQuestItemRender render = new DataQuestItemRender();
                var cfgs = CfgService._sheets.TbTaskSuccessData.FindAll(x=>x.id == task.taskId);
                var cfg = cfgs[0];
                // Only tasks with a positive effectiveTimeStart get a countdown; serverTime is the
                // number of seconds since UTC midnight.
                if(cfg.effectiveTimeStart>0){
                    double serverTime =  ( DateTime.UtcNow.TimeOfDay - new TimeSpan(0,0,0)).TotalSeconds;
                    double passTime =  serverTime - cfg.effectiveTimeStart;
                    // C# % keeps the sign of the dividend, so a window that has passed stays
                    // negative. Example with start 28800 and length 14400: at 10:00 UTC (36000)
                    // there are 7200 seconds left; at 13:00 the value is -3600, so the task is
                    // EXPIRED; at 07:00 the value is 18000, which is not below the length, so a GO
                    // task also shows EXPIRED.
                    var seconds = (cfg.effectiveTimeLong - passTime) % 86400;
                    render.seconds = (int)seconds;
                }

                render.id = task.id;
                render.taskId = task.taskId;
                render.title = cfg.nameEn;
                render.des = cfg.description;
                render.items = new List<ShowItemData>();
                var item = new ShowItemData();
                item.displayType = cfg.displayType;
                item.itemImage = cfg.displayIconId;
                item.amount = cfg.displayNumber;
                render.items.Add(item);
                if(cfgs.Count >1)
                {
                    item = new ShowItemData();
                    var cfg2 = cfgs[1];
                    item.displayType = cfg2.displayType; 
                    item.itemImage = cfg2.displayIconId; 
                    item.amount = cfg2.displayNumber; 
                    render.items.Add(item);
                }
                render.taskIcon = cfg.pictureNumber;
                render.type = cfg.type;
                render.rewardId = task.taskRewardId;
                if(task.completedTimes > task.rewardedTimes)
                    render.status = render.seconds>=0 ? QuestItemRender.CLAIM_STATUS :QuestItemRender.EXPIRED;
                else if(task.completedTimes == cfg.repeatTimes)
                    render.status = QuestItemRender.CLAIMED_STATUS;
                else if(cfg.taskJumpDescription != "none")
                    render.status = ( render.seconds>=0 && render.seconds<cfg.effectiveTimeLong ) ? QuestItemRender.GO_STATUS : QuestItemRender.EXPIRED;
                
                var demandCfg = CfgService._sheets.TbTaskDemand.Find(x=>x.taskId == task.taskId);

                render.total = demandCfg.taskNumber;
                // Shown progress is capped at the target, so 7 of 5 displays as 5 of 5.
                render.current =  Math.Min(render.total,task.taskDemandList[0].curNumber);

                quests.Add(render);
            });

            view.quests.SetData(quests);
        } 
    }
}
