/*
 * Shows one equipment item in a popup: its icon, localized name, level, progress, and the name,
 * condition and description of its effect. Awake ties the upgrade button to the onUpgrade event,
 * so whoever listens to that event decides what upgrading does, and ties the close button to Hide.
 * OnDestroy removes both button listeners. Callers fill the popup in two steps, SetEquipment for
 * the item and SetEffect for its effect texts, and either can be called again to refresh.
 */
using Beast.Data;
using Beast.i18n;
using Beast.Unity.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Beast.Common;

namespace Beast.Reinforcement
{
	public class EquipmentDetailView : PopupView
	{
		//=============================================
		// public properties
		//=============================================
        public Image itemImage;

        public Text nameTxt;

        public Text levelTxt;

        public ProgressBar progressBar;

        public Text skillTxt;

        public Text conditionTxt;

        public Text skillDesText;

        public Button upgradeBtn;

        public Button closeBtn;

        public UnityEvent onUpgrade;


        //=============================================
        // protected methods
        //=============================================
        protected override void Awake()
        {
            base.Awake();

            upgradeBtn.onClick.AddListener(()  => {
                onUpgrade.Invoke();
            });

            closeBtn.onClick.AddListener(() => {
                Hide(null, true);
            });

        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            upgradeBtn.onClick.RemoveAllListeners();
            closeBtn.onClick.RemoveAllListeners();
        }

        public void SetEquipment(VoUserEquipment vo)
        {
            // The icon is loaded from Resources at the path Res.Items builds from vo.icon; the
            // level shows as, for example, "Lv 3" for level 3.
            itemImage.sprite = Resources.Load<Sprite>(Res.Items(vo.icon));
            nameTxt.text = vo.name.i18n();
            levelTxt.text = "Lv " + vo.level;
            progressBar.SetValue(vo.GetProgress(), 0f);
        }

        public void SetEffect(string name, string condition, string des)
        {
            skillTxt.text = name.i18n();
            conditionTxt.text = condition.i18n();
            skillDesText.text = des.i18n();
        }
    }
}
