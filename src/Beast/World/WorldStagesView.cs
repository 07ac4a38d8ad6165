/*
 * Popup listing a world's stages under its name, with a close button. Close hides the popup before
 * it raises onClose, and Show raises onAShow after the base show has started, so a mediator can
 * react without touching the button. SetWorldStage fills the list, turns its content a half turn,
 * and then scrolls to the given position.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Events;
using Beast.Common;
using Beast.i18n;
using Beast.Unity.UI;
using Beast.Unity;
using Beast.Data;
using Random = UnityEngine.Random;
using NSUListView;

namespace Beast.World
{
public class WorldStagesView : PopupView
{
  [SerializeField]
  private Beast.i18n.LocaleText worldNameTxt;
  [SerializeField]
  private Button closeBtn;
  public IUListView worldStages;

  public UnityEvent onAShow;
  public UnityEvent onClose;

  protected override void Awake()
  {
    base.Awake();

    closeBtn.onClick.AddListener(() =>
                                 {
                                   Hide();
                                   onClose.Invoke();
                                 });
  }

  public override void Show(Action callback = null, bool tween = true)
  {
    base.Show(callback, tween);
    onAShow.Invoke();
  }
  protected override void OnDestroy()
  {
    base.OnDestroy();

    closeBtn.onClick.RemoveAllListeners();
  }

  public void SetName(string name)
  {
    worldNameTxt.text = name;
  }

  public void SetWorldStage(List<object> list, float posY = 0f)
  {
    worldStages.SetData(list);
    // Rotating the content 180 degrees about Z puts the first rows at the opposite end from the
    // unrotated list. The position passed in is applied after this rotation.
    worldStages.contentGO.transform.rotation = Quaternion.Euler(0, 0, 180);
    worldStages.SetPos(posY);
  }
}
}
