/*
 * Shows a world's reward slots, their description popups, and the star and egg effects, all driven
 * by calls from its mediator. Reward slots start hidden in Awake, and only slots that receive data
 * are switched on. Star positions and descriptions are filled by index, so each list passed in
 * must be no longer than the matching serialized list.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Beast.Common;
using Beast.i18n;
using Beast.Data;
using Beast.Unity;
using Beast.Unity.UI;
using Random = UnityEngine.Random;

namespace Beast.World
{
public class WorldRewardView : PopupView
{
  [SerializeField]
  private List<GameObject> rewardGameObjects;
  [SerializeField]
  private StarMoveEffect starMoveEffect;
  [SerializeField]
  private List<GameObject> stars;
  [SerializeField]
  private ParticleSystem starGotEffect;
  [SerializeField]
  private EggCreate eggCreate;
  [SerializeField]
  private List<DescriptionPopup> rewardDeses;

  protected override void Awake()
  {
    base.Awake();
    // Hiding every slot first means that a world with fewer rewards than slots keeps the extra
    // slots hidden.
    rewardGameObjects.ForEach(x => x.SetActive(false)); 
  }

  public void SetWorldRewards(List<ShowItemData> list)
  {
    for (var i = 0; i < list.Count; i++)
    {
      rewardGameObjects[i].SetActive(true);
      rewardGameObjects[i].GetComponent<RewardRender>().SetData(list[i]);
    }
  }

  public void SetStarsPositions(List<Vector3> list)
  {
    for (var i = 0; i < list.Count; i++)
    {
      stars[i].transform.position = list[i];
    }
  }

  public void PlayStarEffect(int star)
  {
    starMoveEffect.Play(star, false);
    // The burst particle effect starts 1.5 seconds after the star movement begins, whatever number
    // of stars is moving.
    StartCoroutine(GotStar());
  }

  IEnumerator GotStar()
  {
    yield return new WaitForSeconds(1.5f);
    starGotEffect.Play();
  }

  public void PlayCreateEgg(string icon)
  {
    eggCreate.Play(icon);
  }

  public void SetRewardDeses(List<DataDes> desesList)
  {
    for (int i = 0; i < desesList.Count; i++)
    {
      rewardDeses[i].InitView(desesList[i]);
    }
  }
}
}
