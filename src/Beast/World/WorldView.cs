/*
 * Holds the world map's pagination, the previous and next world items beside it, a target label
 * and a content container. Awake sets every graphic under the two neighbour items to half opacity
 * and keeps their colours. The setters pass data straight to the pagination or to the item
 * renderers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Beast;
using Beast.Common;
using Beast.Data;
using Beast.i18n;
using Beast.MVC;
using Beast.Unity;

namespace Beast.World
{
public class WorldView : View
{
[SerializeField]
  public Pagination worlds;
  [SerializeField]
  private GameObject preItem;
  [SerializeField]
  private GameObject nextItem;
  [SerializeField]
  private Text targetTxt;

  [SerializeField]
  private GameObject contentGO;

  protected override void Awake()
  {
    preItem.GetComponentsInChildren<Graphic>().ToList().ForEach(x =>
                                                            {
                                                              x.color = new Color(x.color.r, x.color.g, x.color.b, 0.5f);
                                                            });

    nextItem.GetComponentsInChildren<Graphic>().ToList().ForEach(x =>
                                                                 {
                                                                   x.color = new Color(x.color.r, x.color.g, x.color.b, 0.5f);
                                                                 });

  }

  public void SetWorlds(List<object> list, int pos = 0)
  {
    worlds.Initialized(list, pos);
  }

  public void SetTarget(string targetName)
  {
    // The target name is an i18n key that is translated here, so callers pass the key and not
    // display text.
    targetTxt.text = targetName.i18n();
  }

  public void SetPreWorld(object data)
  {
    preItem.GetComponent<WorldItemRenderer>().SetData(data);
  }

  public void SetNextWorld(object data)
  {
    nextItem.GetComponent<WorldItemRenderer>().SetData(data);
  }

  public void SetContentVisible(bool value)
  {
    // Only the content container is toggled, so the view itself stays active.
    contentGO.SetActive(value);
  }

}
}
