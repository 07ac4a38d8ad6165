/*
 * Popup for upgrading an equipment item. It shows the item's current state, a preview of the
 * upgrade being prepared, the cost and a material list. Initialized fills the current icon, name,
 * level, effect and progress and hides the preview fields. SetUpgradeInfo then shows the gained
 * exp, the next level, the cost, the projected progress and the next effect. ResetUpgradeInfo
 * hides the preview again and sets the cost text to zero. The OK button calls the OnOk delegate
 * set from outside, and the close button hides the popup.
 */
using System;
using Beast.Common;
using Beast.Data;
using Beast.i18n;
using Beast.Unity.UI;
using NSUListView;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Beast.Reinforcement
{
  public class EquipmentUpgadeView : PopupView
  {
    //=============================================
    // public properties
    //=============================================
    public Pagination pn;

    #region 装备
    public Image equipmentImage;

    public Text nameTxt;

    public Text levelTxt;

    public Text levelnextTxt;

    public ProgressBar progressBar;

    public Text expAddTxt;

    public Text effectTxt;

    public Text effectnextTxt;
    #endregion

    #region 消耗
    public Image costImage;

    public Text costNumTxt;
    #endregion

    #region 材料列表
    public IUListView materialList;
    #endregion

    #region 按钮
    public Button okBtn;

    public Button closeBtn;
    #endregion

    public Action OnOk;


    //=============================================
    // protected methods
    //=============================================
    protected override void Awake()
    {
      base.Awake();

      okBtn.onClick.AddListener(()  => {
           OnOk.TryCall();
      });

      closeBtn.onClick.AddListener(() => {
        Hide(null, true);
      });

    }

    protected override void OnDestroy()
    {
      base.OnDestroy();
      okBtn.onClick.RemoveAllListeners();
      closeBtn.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// The preview fields are hidden even when vo is null, while the other fields are then left
    /// untouched.
    /// </summary>
    public void Initialized(VoUserEquipment vo, string des)
    {
      if (vo != null)
      {

        equipmentImage.sprite = Resources.Load<Sprite>(Res.Items(vo.icon));
        nameTxt.text = vo.name.i18n();
        levelTxt.text = "Lv " + vo.level;
        effectTxt.text = des.i18n();
        progressBar.SetValue(vo.GetProgress() , 0f);
      }

      SetUpgradeInfoActive(false);
    }

    public void SetUpgradeInfo(string costItemId, int costItemNum,int expGet, float progress, int level,string des)
    {
      expAddTxt.text = expGet.ToString();
      levelnextTxt.text = "Lv " + level;
      costImage.sprite = Resources.Load<Sprite>(Res.Items(costItemId));
      costNumTxt.text = "button.cost.together".i18n(costItemNum);
      // The bar keeps its current value and gets the projected progress as its second argument,
      // which ResetUpgradeInfo sets back to 0.
      progressBar.SetValue(progressBar.Value,progress);
      // The next effect shows only when progress is exactly 1f; for 0.75f the text stays empty.
      effectnextTxt.text =  progress==1f ? des.i18n() : string.Empty;
      SetUpgradeInfoActive(true);
    }

    public void ResetUpgradeInfo()
    {
      progressBar.SetValue(progressBar.Value, 0f);
      SetUpgradeInfoActive(false);

      costNumTxt.text = "button.cost.together".i18n(0);
    }

    private void SetUpgradeInfoActive(bool value)
    {
      expAddTxt.gameObject.SetActive(value);
      levelnextTxt.gameObject.SetActive(value);
      effectnextTxt.gameObject.SetActive(value);

    }
  }
}
