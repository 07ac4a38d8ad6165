/*
 * Drives the unlock popup for the world in model.SelectWorldId. On registration it wires the
 * finish, send and close events and starts a one-second timer that refreshes the countdown and gem
 * cost. When the countdown ends, it sets the user's world status to 2, hides the popup, announces
 * the world update and opens the stages view. Finishing early either dispatches WorldCDFinish or,
 * if the user lacks gems, offers the gem shop. WorldCDFinishSuccess then returns to the world
 * content.
 */
using UnityEngine;
using System.Collections.Generic;
using Beast;
using Beast.Common;
using Beast.Data;
using Beast.i18n;
using Beast.MVC;
using Beast.Unity;

namespace Beast.World
{
public class WorldUnlockViewMediator : Mediator
{
  [Inject]
  public WorldUnlockView view { get; set; }
  [Inject]
  public WorldModel model { get; set; }
  [Inject]
  public UserModel user { get; set; }
  [Inject]
  public SNSService sns { get; set; }

  /// <summary>
  /// Timer id for the countdown. OnDestroy removes the timer only when this id is positive.
  /// </summary>
  int tidUnlock;

  public override void OnRegister()
  {
    base.OnRegister();
    view.onFinish.AddListener(FinishWorldCD);
    dispatcher.AddListener(WorldEvent.WorldCDFinishSuccess, FinishSuccess);
    view.sendBtn.onClick.AddListener(FriendUnlock);
    InitView();
    view.onClose.AddListener(() =>
                             {
                               dispatcher.Dispatch(WorldEvent.ShowWorldContent);
                             });
  }

  public override void OnRemove()
  {
    base.OnRemove();
    dispatcher.RemoveListener(WorldEvent.WorldCDFinishSuccess, FinishSuccess);
    view.onFinish.RemoveListener(FinishWorldCD);
    view.sendBtn.onClick.RemoveAllListeners();

    view.onClose.RemoveAllListeners();
  }

  void InitView()
  {
    view.SetCostImage(model.CostDisplayPicture(model.SelectWorldId));
    RefreshUnlockCD();
    SetFriends();
  }

  void SetFriends()
  {
    if (sns.user != null)
    {
      // The user must already have a record for the selected world.
      var friends = user.worlds.Find(x => x.worldId == model.SelectWorldId).inviteFriends;

      if (friends.Count > 0)
      {
        List<string> urls = new List<string>();

        friends.ForEach(x =>
                        {
                          // Only invited friends with status 1 add a photo, which is looked up by
                          // Facebook id in the SNS friend list.
                          if (x.status == 1)
                          {
                            urls.Add(sns.friends.Find(snsFriend => snsFriend.id == x.facebookId).picture);
                          }
                        });

        if (urls.Count > 0)
        {
          view.SetFriends(urls);
        }
      }
    }
  }

  void FinishSuccess()
  {
    dispatcher.Dispatch(WorldEvent.ShowWorldContent);
    view.Hide();
  }

  void RefreshUnlockCD()
  {
    tidUnlock = Config.TimerID.WORLD;
    var userWorld = model.UserWorld(model.SelectWorldId);
    // Ticks every second with no practical repeat limit until the countdown completes and the
    // timer cancels itself. userWorld is read once here, so every tick uses the end time captured
    // when the popup opened.
    TimerManager.Register(tidUnlock, 1f, () =>
                                         {
                                           SetCDInfo(userWorld);

                                           if (model.IsCDComplete(userWorld.endAt))
                                           {
                                             user.worlds.ForEach(x =>
                                                                 {
                                                                   if (x.worldId == model.SelectWorldId)
                                                                   {
                                                                     x.status = WorldModel.STATUS_WORLD_UNLOCKED;
                                                                   }
                                                                 });
                                             view.Hide();
                                             dispatcher.Dispatch(GlobalEvent.UserUpdateWorlds);
                                             dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/WorldStagesView");
                                             Timeline.Instance.Cancel(tidUnlock);
                                           }
                                         }, int.MaxValue);

  }

  void SetCDInfo(VoUserWorld userWorld)
  {
    var timespan = model.CD(userWorld.endAt);
    // Keeps the first eight characters of the TimeSpan text, which is hh:mm:ss while under a day.
    // For example, 01:02:03.4567890 shows as 01:02:03.
    view.SetUnlockingTime(string.Format("{0}", timespan).Substring(0, 8));
    view.SetCost(model.CostNum(userWorld.worldId, (float)timespan.TotalSeconds));
  }

  void FinishWorldCD()
  {
    var userWorld = model.UserWorld(model.SelectWorldId);
    var timespan = model.CD(userWorld.endAt);
    // The price is recomputed from the seconds left at the moment of the tap, using the same
    // calculation as the cost shown each second.
    if (user.gem.amount < model.CostNum(model.SelectWorldId, (float)timespan.TotalSeconds))
    {
      var str = "Lack of gem, whether to jump to the store to buy gem?";
      var popup = new NSBody
                  {
                    style = NSStyle.Double | NSStyle.WithRight | NSStyle.WithCenter,
                    content = str,
                    callback = s =>
                               {
                                 if (s != NSStyle.Yes) return;
                                 dispatcher.Dispatch(GlobalEvent.UIPopup,
                                                     "UI/GemShopView");
                               }
                  };
      dispatcher.Dispatch(GlobalEvent.Notification, popup);
    }
    else
    {
      dispatcher.Dispatch(WorldEvent.WorldCDFinish, model.SelectWorldId);
    }
  }

  /// <summary>
  /// Inviting requires a Facebook login. A successful request sends the chosen ids together with
  /// the world id, and a failed one only shows a notification.
  /// </summary>
  void FriendUnlock()
  {
    if (sns.isLogin)
    {
      sns.SendAppRequest((flag, ids) =>
      {
        if (flag)
        {
          var data = new DataFacebookFriendRequest();
          data.facebookIds = ids;
          data.worldId = model.SelectWorldId;
          dispatcher.Dispatch(WorldEvent.WorldUnlockFriend, data);
        }
        else
        {
          dispatcher.Dispatch(GlobalEvent.Notification, "Send request failed!");
        }
      });
    }
    else
    {
      dispatcher.Dispatch(GlobalEvent.Notification, "Please login to facebook first!");
    }

  }

  void OnDestroy()
  {
    if (tidUnlock > 0)
      TimerManager.Remove(tidUnlock);
  }

}
}
