/*
 * Draws the stage-ready popup: stage name, equipment slots, hero cards, description popups and one
 * of three mode panels (timed, target or limit). It turns button taps into the OnAddEquipment,
 * OnAddHero and OnGo actions that its mediator subscribes to. The equipment lists are parallel, so
 * one index addresses the icon, image and level text of the same slot. ResetView returns every
 * slot and mode panel to its empty state before the view is filled again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Beast.Common;
using Beast.Data;
using Beast.i18n;
using Beast.Unity.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.World
{
    public class WorldReadyView : PopupView
    {
        [SerializeField]
        Text stageNameTxt;
        public List<GameObject> equipmentAddIcons;
        public List<Image> equipmentImages;
        public List<Text> equipmentLevels;
        public List<Button> addHeroBtns;
        public List<Button> addEquipmentBtns;
        public List<GameObject> heroGameObjects;
        public List<DescriptionPopup> desPopups;
        /// <summary>
        /// Built in Awake with one card per heroGameObjects entry in the same order, so hero index
        /// i means heroGameObjects[i].
        /// </summary>
        private List<HeroCard> heroCards = new List<HeroCard>();
        public HeartMoveEffect heartMoveEffect;
        [SerializeField] ParticleSystem myHeroEffect;
        [SerializeField] ParticleSystem friendHeroEffect;
        public Button goBtn;
        [SerializeField] Button CloseBtn;
        [SerializeField] Text targetNameTxt;
        [SerializeField] GameObject timeAttackGO;
        [SerializeField] GameObject targetGO;
        [SerializeField] GameObject limitGo;
        [SerializeField] Text timeAttackTimeTxt;
        [SerializeField] Text targetTimeTxt;
        [SerializeField] Text limitTimeTxt;
        [SerializeField] List<GameObject> targets;
        [SerializeField] List<GameObject> limits;
        public Action<int> OnAddEquipment;
        public Action<int> OnAddHero;
        public Action OnGo;

        protected override void Awake()
        {
            base.Awake();
            heroGameObjects.ForEach((x) => { heroCards.Add(new HeroCard(x)); });
            heroGameObjects.ForEach((x) => { x.SetActive(false); });
            ResetView();
            AddEventListener();
        }

        void AddEventListener()
        {
            // Each button forwards the i its ForL callback receives. The mediator treats it as the
            // slot index, with hero slot 1 being the friend slot.
            addEquipmentBtns.ForL((i, x) => {
                x.onClick.AddListener(() =>{
                    OnAddEquipment.CallIfNotNull(i);
                });    
            });
            addHeroBtns.ForL((i, x) => {
                x.onClick.AddListener(() => {
                    OnAddHero.CallIfNotNull(i);
                });
            });
            goBtn.onClick.AddListener(() => {
                OnGo.CallIfNotNull();
            });
            // Close only hides the popup; nothing is sent to the mediator.
            CloseBtn.onClick.AddListener(() => {
                Hide();
            });
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Removes all runtime listeners on these buttons, not only the ones AddEventListener
            // added.
            addEquipmentBtns.ForEach((x) => { x.onClick.RemoveAllListeners(); });
            addHeroBtns.ForEach((x) => { x.onClick.RemoveAllListeners(); });
            goBtn.onClick.RemoveAllListeners();
            CloseBtn.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Shows the add icon of every equipment slot and hides the images, levels, all mode panels
        /// and all target and limit rows. This stops rows from a previous stage from staying
        /// visible.
        /// </summary>
        public void ResetView()
        {
            equipmentAddIcons.ForEach((x) => { x.SetActive(true); });
            equipmentImages.ForEach((x) => { x.gameObject.SetActive(false); });
            equipmentLevels.ForEach((x) => { x.gameObject.SetActive(false); });
            timeAttackGO.SetActive(false);
            targetGO.SetActive(false);
            limitGo.SetActive(false);
            targets.ForEach((x) => { x.SetActive(false); });
            limits.ForEach((x) => { x.SetActive(false); });
        }

        public void SetStageName(string name)
        {
            stageNameTxt.text = name.i18n();
        }

        /// <summary>
        /// Fills one slot: the image loads asynchronously from the Items resource path, the add
        /// icon is hidden, and the level reads, for example, "Lv 3" for level 3.
        /// </summary>
        public void SetEquipment(int index, string display, int level)
        {
            equipmentImages[index].gameObject.SetActive(true);
            equipmentImages[index].LoadAsnyc(Res.Items(display));
            equipmentAddIcons[index].SetActive(false);
            equipmentLevels[index].text = "Lv " + level;
            equipmentLevels[index].gameObject.SetActive(true);
        }

        public void RemoveEquipment(int index)
        {
            equipmentImages[index].gameObject.SetActive(false);
            equipmentAddIcons[index].SetActive(true);
            equipmentLevels[index].gameObject.SetActive(false);
        }

        public void SetHero(int index, VoUserHero hero)
        {
            // The card appears 0.7 seconds later through a coroutine, so it is still hidden right
            // after this returns. The coroutine stops if this object is deactivated before it
            // fires.
            StartCoroutine(DelayShowHero(index, hero));
        }

        IEnumerator DelayShowHero(int index, VoUserHero hero)
        {
            yield return new WaitForSeconds(0.7f);
            heroCards[index].gameObject.SetActive(true);
            heroCards[index].Refresh(hero);
        }

        public void RemoveHero(int index)
        {
            heroCards[index].gameObject.SetActive(false);
        }

        public void SetDescriptions(List<DataDes> datas)
        {
            // Fills only as many popups as both lists allow. For example, 5 entries and 3 popups
            // fill 3, and the extra entries are ignored.
            for (int i = 0; i < Math.Min(datas.Count, desPopups.Count); i++)
            {
                desPopups[i].InitView(datas[i]);
            }
        }

        public void ShowMyHeroEffect()
        {
            myHeroEffect.Play();
        }

        public void ShowFriendHeroEffect()
        {
            friendHeroEffect.Play();
        }

        public void SetTimeAttck(string targetName, int sec)
        {
            targetNameTxt.text = targetName.i18n();
            timeAttackGO.SetActive(true);
            // The time is shown in seconds with a suffix; for example, 90 gives "90s".
            timeAttackTimeTxt.text = sec + "s";
        }

        /// <summary>
        /// Shows one target row per entry. datas must not hold more entries than targets, because
        /// rows are indexed without a bound. Rows beyond datas keep the state ResetView left them
        /// in.
        /// </summary>
        public void SetTargetAttack(string targetName, int sec,List<DataTargetRender> datas)
        {
            targetGO.SetActive(true);
            targetNameTxt.text = targetName.i18n();
            targetTimeTxt.text = sec + "s";
            for (int i = 0; i < datas.Count; i++)
            {
                targets[i].SetActive(true);
                targets[i].GetComponent<TargetItemRender>().SetData(datas[i]);
            }
        }

        /// <summary>
        /// Works like SetTargetAttack but on the limit panel and limit rows, with the same bound on
        /// datas.
        /// </summary>
        public void SetLimitAttack(string targetName, int sec,List<DataTargetRender> datas)
        {
            limitGo.SetActive(true);
            targetNameTxt.text = targetName.i18n();
            limitTimeTxt.text = sec + "s";
            for (int i = 0; i < datas.Count; i++)
            {
                limits[i].SetActive(true);
                limits[i].GetComponent<TargetItemRender>().SetData(datas[i]);
            }
        }
    }
}
