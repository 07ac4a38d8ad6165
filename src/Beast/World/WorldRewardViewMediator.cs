/*
 * Feeds the reward popup from config tables and forwards game events to it. On registration it
 * listens for egg-creation, world-content and send-star events, and it builds the current world's
 * reward list at once. OnRemove detaches the same three listeners. Star positions that arrive with
 * a send-star event place the stars before the effect plays, and their count sets how many stars
 * animate.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Beast;
using Beast.Common;
using Beast.Data;
using Beast.i18n;
using Beast.MVC;
using Beast.Unity;
using Facebook.Unity;
using strange.extensions.dispatcher.eventdispatcher.api;
using Random = UnityEngine.Random;

namespace Beast.World
{
public class WorldRewardViewMediator : Mediator
{
  [Inject]
  public WorldModel worldModel { get; set; }
  [Inject]
  public WorldRewardView view { get; set; }
  [Inject]
  public GlobalModel globalModel { get; set; }

  public override void OnRegister()
  {
    base.OnRegister();
    dispatcher.AddListener(GlobalEvent.ShowCreateEgg, ShowCreateEgg);
    ShowWorldRewards();
 
    dispatcher.AddListener(WorldEvent.ShowWorldContent, HideContent);
    dispatcher.AddListener(WorldEvent.SendStar, OnSendStar);
    isInitialized = true;
  }

  bool isInitialized;

  // The popup is kept for the next world: it shows the rewards of the world opened now.
  void OnEnable()
  {
    if (isInitialized) ShowWorldRewards();
  }

  public override void OnRemove()
  {
    base.OnRemove();
    dispatcher.RemoveListener(GlobalEvent.ShowCreateEgg, ShowCreateEgg);
    dispatcher.RemoveListener(WorldEvent.ShowWorldContent, HideContent);
    dispatcher.RemoveListener(WorldEvent.SendStar, OnSendStar);
  }

  void HideContent()
  {
    view.Hide();
  }

  void ShowWorldRewards()
  {
    var desesList = new List<DataDes>();
    var list = new List<ShowItemData>();
  
    // Every TbWorld row whose id matches the played world adds one reward, so several rows with
    // that id give several rewards. The two lists are filled in the same order, which pairs each
    // reward slot with its description popup by index.
    var world = CfgService._sheets.TbWorld.FindAll(x => x.id == globalModel.PlayWorldId);

    world.ForEach(x =>
                  {
                    var data = new ShowItemData();
                    data.displayType = x.displayType;
                    data.itemImage = x.displayId;
                    list.Add(data);

                    var dataDes = new DataDes();
                    // Each world row's descriptionId is expected to match a description row, and
                    // only its English name and text are used.
                    var reward = CfgService._sheets.TbWorldRewardDescription.Find(description => description.id == x.descriptionId);
                    dataDes.title = reward.nameEn;
                    dataDes.des = reward.descriptionEn;
                    desesList.Add(dataDes);

                  });
    view.SetWorldRewards(list);
    view.SetRewardDeses(desesList);
  }

  void OnSendStar(IEvent e)
  {
    var from = e.data as List<Vector3>;
    view.SetStarsPositions(from);
    view.PlayStarEffect(from.Count);

  }

  /// <summary>
  /// Plays the stars recorded in the global model and then resets the count to zero, so a second
  /// call does nothing until new stars are recorded.
  /// </summary>
  public void SetGoStar()
  {
    if (globalModel.WorldGotStar > 0)
    {
      Debug.Log("Show star" + globalModel.WorldGotStar);
      view.PlayStarEffect(globalModel.WorldGotStar);
      globalModel.WorldGotStar = 0;
    }
  }

  void ShowCreateEgg(IEvent e)
  {
    Debug.Log("Show egg ceate" + e.data);
    view.PlayCreateEgg((string)e.data);
  }

}
}
