/*
 * Builds the stage list for the world in globalModel.PlayWorldId and handles taps on stages. Each
 * stage becomes a DataStage, sorted by id, whose lock, stars and new-completion or new-unlock
 * flags come from the user's progress. The list is then cut into rows of three and handed to the
 * view after a short delay. Selecting a stage stores its id and stars in PlayStageId and
 * PlayStageStar. The next rebuild compares against those values to find which stage's result to
 * animate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Beast;
using Beast.Common;
using Beast.Data;
using Beast.i18n;
using Beast.MVC;
using Beast.Unity;
using DG.Tweening;

namespace Beast.World
{
public class WorldStagesViewMediator : Mediator
{
  [Inject]
  public WorldStagesView view { get; set; }
  [Inject]
  public WorldModel worldModel { get; set; }
  [Inject]
  public GlobalModel globalModel { get; set; }
  [Inject]
  public StageModel stageModel { get; set; }
  [Inject]
  public UserModel user { get; set; }

  /// <summary>
  /// Stays false until OnRegister runs, so OnEnable rebuilds the view and adds the close listener
  /// only once the injected models are available.
  /// </summary>
  private bool isInitialized;

  void OnEnable()
  {
    if (isInitialized)
    {
      InitView();
      view.onClose.AddListener(() =>
                               {
                                 dispatcher.Dispatch(WorldEvent.ShowWorldContent);
                                 globalModel.PlayWorldId = -1;
                               });
    }
  }

  void Start()
  {
    dispatcher.Dispatch(WorldEvent.WorldStagesViewOnEnable);
  }

  public override void OnRegister()
  {
    base.OnRegister();
    isInitialized = true;
    InitView();
    // Closing returns to the world content and sets PlayWorldId to -1.
    view.onClose.AddListener(() =>
                             {
                               dispatcher.Dispatch(WorldEvent.ShowWorldContent);
                               globalModel.PlayWorldId = -1;
                             });
  }

  public override void OnRemove()
  {
    base.OnRemove();
    view.onClose.RemoveAllListeners();
  }

  void InitView()
  {
    SetWorldStage();
    var worldData = worldModel.Worlds().Find(x => x.id == globalModel.PlayWorldId);
    view.SetName(worldData.name);
  }

  void Update()
  {
  }

  void SetWorldStage()
  {
    float normalizePos = 1;
    var worldId = globalModel.PlayWorldId;

    var list = new List<object>();
    List<XlsStage> stages = worldModel.WorldStages(worldId);

    // Sorting by id fixes the display order and makes list[0] the lowest-id stage below.
    stages = stages.OrderBy(x => x.id).ToList();

    stages.ForEach(x =>
                   {
                     var data = new DataStage();
                     data.name = x.name.ToString();
                     data.id = x.id;
                     data.isBossStage = stageModel.IsBossStage(data.id);
                     data.OnSelect += SelecteStage;
                     data.OnSend += SendStar;
                     list.Add(data);
                   });

    var userWorld = worldModel.UserWorld(worldId);
    // Without a user record for this world, only the first stage can unlock. It unlocks only if no
    // world has the previous order, or if the user's record of that previous world has status 3.
    if (userWorld == null)
    {
      var world = worldModel.Worlds().Find(x => x.id == worldId);
      var prevOrder = world.order - 1;
      var prevWorld = worldModel.Worlds().Find(x => x.order == prevOrder);
      var prevWorldPassed = true;
      if (prevWorld != null)
      {
        var prevUserWorld = user.worlds.Find(x => x.worldId == prevWorld.id);
        prevWorldPassed = prevUserWorld != null && prevUserWorld.status == WorldModel.STATUS_WORLD_COMPLETED;
      }
      if (list.Count > 0 && prevWorldPassed)
      {
        (list[0] as DataStage).isLock = false;
      }
      if (worldModel.IsOpen(worldId) && prevWorldPassed)
      {
        (list[0] as DataStage).isLock = false;
      }
    }
    else
    {
      var userStages = worldModel.UserStages(worldId);

      if (userStages.Count > 0)
      {
        Debug.Log("user stages:" + userStages.Count);
        // Rounds the stage count up to whole rows of three and scrolls by the share already
        // reached. For example, 10 stages give sum 12, and 4 user stages give 1 - 3/12 = 0.75.
        var sum = stages.Count % 3 > 0 ? (stages.Count / 3 + 1) * 3 : stages.Count;
        Debug.Log("sum" + sum);
        Debug.Log("usertages/sum" + (userStages.Count - 1) / sum);
        normalizePos = 1 - (float)(userStages.Count - 1) / (float)sum;
      }

      userStages = userStages.OrderBy(x => x.stageId).ToList();

      if (userStages != null && userStages.Count > 0)
      {
        var hasNewComplete = false;
        userStages.ForEach(userStage =>
                           {
                             var dataStage = list.Find(x => (x as DataStage).id == userStage.stageId) as DataStage;
                             if (dataStage != null)
                             {
                               dataStage.star = userStage.star;
                               dataStage.isLock = false;

                               // A played stage whose remembered star count is 0 but now has a
                               // record counts as newly completed. A level event goes to Firebase
                               // after one second, and PlayStageStar is updated so this branch
                               // runs once. List input is disabled after 0.05 s and enabled again
                               // after 0.5 s per star, which is 1.5 s for three stars.
                               if (dataStage.id == globalModel.PlayStageId && globalModel.PlayStageStar == 0)
                               {
                                 var dataStar = new DataFirebase();
                                 dataStar.type = "level";
                                 dataStar.name = "level_" + dataStage.id;
                                 dataStar.amount = dataStage.star;
                                 StartCoroutine(DelaySendFireBase(dataStar));

                                 globalModel.PlayStageStar = dataStage.star;
                                 dataStage.isNewComplete = true;
                                 hasNewComplete = true;

                                 DOTween.Sequence().AppendInterval(0.05f).OnComplete(() =>
                                 {
                                   view.worldStages.SetEnable(false);
                                 });

                                 DOTween.Sequence().AppendInterval(dataStage.star * 0.5f).OnComplete(() =>
                                                                                                     {
                                                                                                       view.worldStages.SetEnable(true);
                                                                                                     });
                               }
                               // A replay that beats the remembered stars stores only the
                               // difference in newGotStar, so going from 1 to 3 stars gives 2, and
                               // input is blocked for 0.5 s per new star. The first branch has
                               // already raised PlayStageStar, so both branches never fire for the
                               // same record.
                               if (dataStage.id == globalModel.PlayStageId && globalModel.PlayStageStar != 0 &&
                                   dataStage.star > globalModel.PlayStageStar)
                               {
                                 dataStage.newGotStar = dataStage.star - globalModel.PlayStageStar;
                                 globalModel.PlayStageStar = dataStage.star;

                                 DOTween.Sequence().AppendInterval(0.05f).OnComplete(() =>
                                                                                     {
                                                                                       view.worldStages.SetEnable(false);
                                                                                     });

                                 DOTween.Sequence().AppendInterval(dataStage.newGotStar * 0.5f).OnComplete(() =>
                                                                                                           {
                                                                                                             view.worldStages.SetEnable(true);
                                                                                                           });
                               }
                             }
                           });
        // When the highest recorded stage counts as complete, the stage whose id is one higher is
        // unlocked. It is marked as a new unlock only if this pass found a new completion. A gap
        // in stage ids leaves nothing unlocked.
        if (worldModel.IsComplete(userStages.Last()))
        {
          var nextId = userStages.Last().stageId + 1;
          var dataStage = list.Find(x => (x as DataStage).id == nextId) as DataStage;
          if (dataStage != null)
          {
            dataStage.isLock = false;
            dataStage.isNewUnlock = hasNewComplete;
          }
        }
      }
      else
      {
        // A user world with no stage records follows the same previous-world rule for the first
        // stage as above.
        var world = worldModel.Worlds().Find(x => x.id == worldId);
        var prevOrder = world.order - 1;
        var prevWorld = worldModel.Worlds().Find(x => x.order == prevOrder);
        var prevWorldPassed = true;
        if (prevWorld != null)
        {
          var prevUserWorld = user.worlds.Find(x => x.worldId == prevWorld.id);
          prevWorldPassed = prevUserWorld != null && prevUserWorld.status == WorldModel.STATUS_WORLD_COMPLETED;
        }
        if (list.Count > 0 && prevWorldPassed)
        {
          (list[0] as DataStage).isLock = false;
        }
      }
    }

    var sets = new List<object>();
    var rowStage = new List<DataStage>();
    // Groups stages into rows of three, keeping a shorter last row. For example, 7 stages give
    // rows of 3, 3 and 1, 6 stages give two full rows, and no stages give no rows.
    for (var i = 0; i < list.Count; i++)
    {
      rowStage.Add(list[i] as DataStage);

      if (i == list.Count - 1)
      {
        sets.Add(rowStage);
      }
      else if (rowStage.Count == 3)
      {
        sets.Add(rowStage);
        rowStage = new List<DataStage>();
      }
    }
    Debug.Log("norpos" + normalizePos);
    StartCoroutine(DelaySetList(sets, normalizePos));
  }

  IEnumerator DelaySetList(List<object> list, float normalizePos)
  {
    yield return new WaitForSeconds(0.02f);
    view.SetWorldStage(list, normalizePos);
  }

  IEnumerator DelaySendFireBase(DataFirebase data)
  {
    yield return new WaitForSeconds(1);
    dispatcher.Dispatch(GlobalEvent.Firebase, data);
  }
  /// <summary>
  /// A locked stage only shows a notification. An unlocked stage stores its id and current stars,
  /// which the next SetWorldStage compares against.
  /// </summary>
  void SelecteStage(DataStage data)
  {
    if (!data.isLock)
    {
      stageModel.StageId = data.id;
      globalModel.PlayStageId = data.id;
      globalModel.PlayStageStar = data.star;
      dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/WorldReadyView");
    }
    else
    {
      dispatcher.Dispatch(GlobalEvent.Notification, "popup.level.passed.together".i18n());
    }
  }

  /// <summary>
  /// Stage renderers report star positions here, and they are dispatched again so the reward view
  /// can place and animate its stars.
  /// </summary>
  void SendStar(List<Vector3> list)
  {
    dispatcher.Dispatch(WorldEvent.SendStar, list);
  }

}
}
