/*
 * Popup for a world that is still unlocking. It shows the remaining time and gem cost, exposes the
 * finish and close buttons as events, and loads friends' photos. Close hides the popup and then
 * raises onClose. Finish only raises onFinish and leaves the decision to the listener.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Events;
using Beast.Unity;
using Beast.Unity.UI;
using Random = UnityEngine.Random;

namespace Beast.World
{
public class WorldUnlockView : PopupView
{
  [SerializeField]
  private Button closeBtn;
  [SerializeField]
  private Text timeTxt;
  [SerializeField]
  private Button finishBtn;
  public Button sendBtn;
  [SerializeField]
  private Image costImage;
  [SerializeField]
  private Text costNumTxt;
  public List<RawImage> photos;

  public override void OnRemove()
  {
    closeBtn.onClick.RemoveAllListeners();
  }

  public UnityEvent onFinish;
  public UnityEvent onClose;

  protected override void Awake()
  {
    base.Awake();

    finishBtn.onClick.AddListener(() =>
                                  {
                                    onFinish.Invoke();
                                  });

    closeBtn.onClick.AddListener(() =>
                                 {
                                   Hide();
                                   onClose.Invoke();
                                 });
  }

  public void SetUnlockingTime(string time)
  {
    timeTxt.text = time;
  }

  public void SetCostImage(string picture)
  {

  }

  public void SetCost(int costNum)
  {
    costNumTxt.text = costNum.ToString();
  }

  public void SetFriends(List<string> urls)
  {
    // Loads only as many photos as there are both slots and URLs. Extra URLs are ignored, and
    // extra slots keep their current texture.
    for (var i = 0; i < Math.Min(photos.Count, urls.Count); i++)
    {
      StartCoroutine(SetPhoto(urls[i], photos[i]));
    }
  }

  IEnumerator SetPhoto(string url, RawImage photo)
  {
    // Each photo downloads in its own coroutine and is assigned when its request ends, so photos
    // can appear in any order.
    var www = new WWW(url);
    yield return www;
    photo.texture = www.texture;
  }

}
}
