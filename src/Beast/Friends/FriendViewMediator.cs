/*
 * Drives the friend panel. On registration it shows either the SNS profile or the local profile
 * avatar, the invite-milestone progress and rewards, and, when logged in to SNS, the friend list
 * with each friend's tasks. Button events go out as dispatcher events: a milestone claim sends
 * ClaimMileStonesReward with the id from the stored mileStone, a task claim sends
 * ClaimFriendTaskReward and remembers the friend's uid, and a profile view opens the profile
 * popup. Success events come back through the dispatcher: ClaimSuccess rebuilds only the row for
 * the remembered uid, and SetRewards recomputes the milestone state.
 */
using listview;
using Beast.Arena;
using Beast.Common;
using Beast.Data;
using Beast.Login;
using Beast.MVC;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Beast.Friends
{
    public class FriendViewMediator : Mediator
    {
        /// <summary>
        /// Task type in TbTaskSuccessData that marks friend tasks; only rows of this type become
        /// task items.
        /// </summary>
        const int FACEBOOK_FRIEND_TASK = 7;

        /// <summary>
        /// Friend uid of the latest task claim, set in OnEvent before dispatching and read by
        /// ClaimSuccess to find the row to rebuild.
        /// </summary>
        int uid;

        [Inject]
        public FriendView view { get; set; }

        [Inject]
        public UserModel user { get; set; }

        [Inject]
        public SNSService sns { get; set; }

        [Inject]
        public AccountModel account { get; set; }

        /// <summary>
        /// Row data in list order; ClaimSuccess searches it by uid to get the index for UpdateItem.
        /// </summary>
        List<object> friendList = new List<object>();

        /// <summary>
        /// Last claimable milestone found by SetRewards; OnClaim sends its facebookFriendInviteId.
        /// </summary>
        VoInviteReward mileStone;

        public override void OnRegister()
        {
            base.OnRegister();
            view.onInvite.AddListener(OnInvite);
            view.onConnect.AddListener(OnConnect);
            view.onClaim.AddListener(OnClaim);
            view.listViewDs.dispatcher.AddListener(OnEvent);

            dispatcher.AddListener(FriendEvent.ClaimMileStonesRewardSuccess, SetRewards);
            dispatcher.AddListener(FriendEvent.ClaimFriendTaskRewardSuccess, ClaimSuccess);

            Init();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            view.onInvite.RemoveAllListeners();
            view.onConnect.RemoveAllListeners();
            view.onClaim.RemoveAllListeners();
            view.listViewDs.dispatcher.RemoveAllListeners();

            dispatcher.RemoveListener(FriendEvent.ClaimFriendTaskRewardSuccess, ClaimSuccess);
            dispatcher.RemoveListener(FriendEvent.ClaimMileStonesRewardSuccess, SetRewards);
        }

        void OnEvent(string type, object data)
        {
            DataMsg d = data as DataMsg;
            if(type == "Claim")
            {
                // Stored before dispatching, because ClaimSuccess takes no arguments and relies on
                // this field.
                uid = d.uid;
                OnClaimTaskReward(d.taskId);
            }

            if (type == "View")
            {
                OnViewFriendProfile(d.uid);
            }
        }

        private void Init()
        {
            SetUser();
            SetInviteProgress();
            SetRewards();
        }

        void SetUser()
        {
            if (sns.isLogin)
            {
                view.SetName(sns.user.name);
                StartCoroutine(LoadPicture(sns.user.picture));
                SetFriends();
                view.SetConnected(true);
            }
            else
            {
                view.SetName(user.profile.name);
                XlsAvatar xls = CfgService._sheets.TbAvatar.Find(x => x.id == user.profile.avatar);
                view.SetAvatar(xls.iconNumber);
                view.SetConnected(false);
            }
        }

        IEnumerator LoadPicture(string url)
        {
            WWW www = new WWW(url);
            yield return www;
            view.SetPicture(www.texture);
        }

        void SetInviteProgress()
        {
            int current = user.friends.Count;
            // Picks the config row whose start..end range holds the friend count; for example, 3
            // friends in a row with start 0 and end 5 gives progress 0.6, shown as 3/5.
            XlsFacebookFriendInvite xls = CfgService._sheets.TbFacebookFriendInvite.Find(x => current >= x.start && current <= x.end);

            float progress = (float)current / (float)xls.end;

            view.SetProgress(progress, current, xls.end);
        }

        void SetRewards()
        {
            // The claim button starts hidden and is shown only if some reached milestone is still
            // unclaimed.
            view.SetRewardState(false);

            // Every config row is checked, so when several milestones are reached and unclaimed,
            // mileStone ends up as the last of them in table order.
            CfgService._sheets.TbFacebookFriendInvite.ForEach(x =>
            {
                VoInviteReward userMileStone = user.mileStones.Find(m => m.facebookFriendInviteId == x.id);
                if (user.friends.Count >= x.end && !userMileStone.status)
                {
                    mileStone = userMileStone;
                    view.SetRewardState(true);
                    view.SetReward1(x.displayIconId, x.displayNumber);
                }
            });

            int current = user.friends.Count;
            // Reward 1 is then set from the range holding the current friend count, the same row
            // SetInviteProgress uses.
            XlsFacebookFriendInvite xls = CfgService._sheets.TbFacebookFriendInvite.Find(x => current >= x.start && current <= x.end);
            view.SetReward1(xls.displayIconId, xls.displayNumber);
        }

        void SetFriends()
        {
            user.friends.ForEach(friend =>
            {
                // Friends without a matching SNS friend get no row, so friendList indexes follow
                // only the matched friends.
                if (sns.friends.Find(x => x.id == friend.facebookId) == null) return;
                //设置用户任务
                DataFriendItemRender data = new DataFriendItemRender();
                data.tasks = new List<object>();
                data.name = sns.friends.Find(x=>x.id == friend.facebookId).name;
                data.level = friend.profile.level;
                data.points = friend.friendPoints;
                data.uid = friend.profile.uid;
                data.picture = sns.friends.Find(x=>x.id == friend.facebookId).picture;
                CfgService._sheets.TbTaskSuccessData.ForEach(x =>
                {
                    if (x.type == FACEBOOK_FRIEND_TASK)
                    {
                        DataFriendTaskItemRender item = new DataFriendTaskItemRender();
                        item.id = x.id;
                        item.tDes = x.description;
                        item.itemIcon = x.displayIconId;
                        item.itemNum = x.displayNumber;
                        DataFriendTask task = friend.friendTask.Find(t => t.taskId == x.id);

                        // item.id is replaced by the user's task record id, which is what a claim
                        // sends; the config id x.id is still used for the TbTaskDemand lookup
                        // below.
                        item.id = task.id;
                        int current = task.progress;
                        int total = CfgService._sheets.TbTaskDemand.Find(d => d.id == x.id).taskNumber;
                        item.progress = current;
                        item.total = total;
                        // status is copied only for completed tasks; incomplete ones keep the
                        // default false.
                        if (current >= total)
                        {
                            item.status = task.status;
                        }
                        data.tasks.Add(item);
                    }
                });
                friendList.Add(data);
            });

            // friendList is appended to, not cleared, and is filled only here, through SetUser
            // during Init.
            view.SetFriends(friendList);
        }

        /// <summary>
        /// Rebuilds the row data for the friend in uid with the same task mapping as SetFriends,
        /// then replaces that list entry in place through UpdateItem.
        /// </summary>
        void ClaimSuccess()
        {
            Debug.Log("uid:" + uid);
            user.friends.ForEach(friend =>
            {
                if (friend.profile.uid == uid)
                {
                    DataFriendItemRender data = new DataFriendItemRender();
                    data.tasks = new List<object>();
                    data.name = friend.profile.name;
                    data.level = friend.profile.level;
                    data.points = friend.friendPoints;
                    data.uid = friend.profile.uid;
                    data.picture = sns.friends.Find(x => x.id == friend.facebookId).picture;
                    CfgService._sheets.TbTaskSuccessData.ForEach(x =>
                    {
                        if (x.type == FACEBOOK_FRIEND_TASK)
                        {
                            DataFriendTaskItemRender item = new DataFriendTaskItemRender();
                            item.id = x.id;
                            item.tDes = x.description;
                            item.itemIcon = x.displayIconId;
                            item.itemNum = x.displayNumber;
                            DataFriendTask task = friend.friendTask.Find(t => t.taskId == x.id);

                            item.id = task.id;
                            int current = task.progress;
                            int total = CfgService._sheets.TbTaskDemand.Find(d => d.id == x.id).taskNumber;
                            item.progress = current;
                            item.total = total;
                            if (current >= total)
                            {
                                item.status = task.status;
                            }
                            data.tasks.Add(item);
                        }
                    });
                    for (int i = 0; i < friendList.Count; i++)
                    {
                        if ((friendList[i] as DataFriendItemRender).uid == uid)
                        {
                            view.listViewDs.UpdateItem(i, data);
                            // Leaves only this friend's lambda; the outer ForEach still visits the
                            // remaining friends.
                            return;
                        }
                    }
                }
            });
        }

        void OnInvite()
        {
            sns.Invite();
        }

        void OnConnect()
        {
            account.SnsLogin();
        }

        void OnClaim()
        {
            // Uses the milestone stored by SetRewards; the claim button is shown only after one
            // has been stored.
            OnClaimMileStoneReward(mileStone.facebookFriendInviteId);
        }

        void OnClaimTaskReward(int id)
        {
            dispatcher.Dispatch(FriendEvent.ClaimFriendTaskReward, id);
        }

        void OnClaimMileStoneReward(int id)
        {
            dispatcher.Dispatch(FriendEvent.ClaimMileStonesReward, id);
        }

        void OnViewFriendProfile(int uid)
        {
            dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/PlayerProfileView");
            dispatcher.Dispatch(ArenaEvent.ViewProfile, uid);

            // ViewProfileSuccess is dispatched with the uid one second after the two requests,
            // whatever ViewProfile led to.
            StartCoroutine(SetTimeout(() => { dispatcher.Dispatch(ArenaEvent.ViewProfileSuccess, uid); }, 1));
        }

        IEnumerator SetTimeout(Action callback, float t)
        {
            yield return new WaitForSeconds(t);
            callback();
        }
    }
}
