/*
 * HUD view for a battle, made up of the clock, two HP bars, player summaries, six hero slots,
 * equipment slots, a super button and the result panel. Button clicks and the result confirmation
 * are forwarded as parameterless UnityEvents, and the other public members are setters called by
 * the mediator. Two-sided data uses index 0 for the local player and 1 for the opponent. Hero
 * slots are one flat list, with the local team in slots 0-2 and the opponent in slots 3-5. Super
 * animations are instantiated per side by CreateSuper and later played by HeroSkillStartup.
 */
using System.Collections.Generic;
using DG.Tweening;
using Beast.MVC;
using Beast.Data;
using Beast.TimerUtils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Beast.Battle
{
    public class GUIView : View
    {
        // UI Begin---------------------------------------

        #region UI

        [SerializeField]
        private Image background = null;
        [SerializeField]
        private Text txtClock = null;
        [SerializeField]
        private WinOrLose winOrLose = null;
        [SerializeField]
        private Button btnPause = null;
        [SerializeField]
        private Button btnSuper = null;
        [SerializeField]
        private GameObject btnSuperEffect = null;

        [SerializeField]
        private List<BattleEquipmentSlot> equipments = null;

        /// <summary>
        /// 血
        /// </summary>
        [SerializeField]
        private List<ProgressBar> hps = null;

        [SerializeField]
        private List<BattlePlayerSummary> summaries = null;

        /// <summary>
        /// 英雄栏位
        /// </summary>
        [SerializeField]
        private List<BattleHeroSlot> heroSlots = null;

        /// <summary>
        /// Holds one super animation instance per side, 0 for self and 1 for the opponent. Awake
        /// seeds two null entries so that CreateSuper can assign by index.
        /// </summary>
        private List<GameObject> heroSupers;

        #endregion

        // UI End---------------------------

        private HashSet<GameObject> heroSuperSet = new HashSet<GameObject>();

        /// <summary>
        /// 暂停按钮被点击
        /// </summary>
        public readonly UnityEvent onPause = new UnityEvent();
        public readonly UnityEvent onResume = new UnityEvent();

        /// <summary>
        /// 胜负界面消失
        /// </summary>
        public readonly UnityEvent onConfirm = new UnityEvent();

        public readonly UnityEvent onSuper = new UnityEvent();

        protected override void Awake()
        {
            base.Awake();

            btnPause.onClick.AddListener(OnPauseClick);

            winOrLose.onConfirm.AddListener(OnResultConfirm);

            btnSuper.onClick.AddListener(OnSuperClick);

            // The super button starts disabled with its effect hidden until the mediator enables
            // it.
            btnSuper.interactable = false;

            btnSuperEffect.SetActive(false);

            heroSupers = new List<GameObject>();

            heroSupers.Add(null);
            heroSupers.Add(null);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            btnPause.onClick.RemoveListener(OnPauseClick);
            winOrLose.onConfirm.RemoveListener(OnResultConfirm);
            btnSuper.onClick.RemoveListener(OnSuperClick);
        }

        private void OnPauseClick()
        {
            onPause.Invoke();
        }

        private void OnResultConfirm()
        {
            onConfirm.Invoke();
        }

        private void OnResume()
        {
            onResume.Invoke();
        }

        private void OnSuperClick()
        {
            onSuper.Invoke();
        }

        // to script.
        public void ShowResult(bool win)
        {
            winOrLose.Show(win);
        }

        public void UpdateHpBar(bool isSelf, float ratio)
        {
            hps[isSelf ? 0 : 1].SetValue(ratio, 0);
        }

        public void UpdateEquipmentProgress(int pos, float value)
        {
            // pos is 1-based, so slot 1 maps to equipments[0].
            equipments[pos - 1].SetProgress(value);
        }

        public void UpdateSuper(bool isEnabled)
        {
            btnSuper.interactable = isEnabled;
            btnSuperEffect.SetActive(isEnabled);
        }

        /// <summary>
        /// 创建技能
        /// </summary>
        /// <param name="isSelf"></param>
        public void CreateSuper(bool isSelf, int heroId)
        {
            // Loads the side's super prefab by hero item id and keeps the instance inactive until
            // a skill change plays it.
            var path = Res.HeroSuperAni(heroId);
            var res = Resources.Load<GameObject>(path);
            var item = Instantiate<GameObject>(res);
            item.SetActive(false);

            heroSupers[isSelf ? 0 : 1] = item;

            var temp = item.transform;

            // The instance is parented to the object named Canvas and centred at its local origin.
            temp.SetParent(GameObject.Find("Canvas").transform);
            // For the opponent, both the root and the SuperWorlds child get x scale -1, so the
            // child's net scale is unmirrored. The mask is blue for self and red for the opponent.
            temp.Find("Super").Find("SuperWorlds").localScale = isSelf ? Vector3.one : new Vector3(-1, 1, 1);
            temp.Find("Super").Find("Mask").GetComponent<Image>().color = isSelf ? Color.blue : Color.red;

            temp.localScale = isSelf ? Vector3.one : new Vector3(-1, 1, 1);
            temp.localPosition = Vector3.zero;
        }

        /// <summary>
        /// 更新时钟
        /// </summary>
        /// <param name="seconds">秒</param>
        public void UpdateGameTime(int seconds)
        {
            // Values above 99 show as "99+" with no shake and no color change.
            if (seconds > 99)
            {
                txtClock.text = "99+";
            }
            else
            {
                txtClock.text = seconds.ToString();
                txtClock.transform.DOShakeScale(0.2f, 1, 10);

                // At 10 seconds or less the color alternates each second between red on odd counts
                // and white on even ones, for example red at 9 and white at 8.
                txtClock.color = seconds > 10 ? Color.white :
                    (seconds % 2 == 0 ? Color.white : Color.red);
            }
        }

        /// <summary>
        /// A null profile hides the summary. A flag of 0 skips loading the flag icon.
        /// </summary>
        public void SetSummary(bool isSelf, VoUserProfile data)
        {
            var info = summaries[isSelf ? 0 : 1];

            if (data == null)
            {
                info.gameObject.SetActive(false);
            }
            else
            {
                if (data.flag != 0)
                {
                    info.flag.LoadAsnyc(Res.Items(data.flag));
                }

                info.playerName.text = data.name;
            }
        }

        public void SetEquipments(IList<VoUserEquipmentSlot> equipmentSlotDatas)
        {
            // Fills slots in order up to the shorter of the two lists. Extra UI slots keep their
            // current state, and extra data is ignored.
            var realLen = equipmentSlotDatas.Count;
            var len = equipments.Count;

            for (var i = 0; i < len; i++)
            {
                if (i < realLen)
                {
                    equipments[i].Init(equipmentSlotDatas[i]);
                }
            }
        }

        /// <summary>
        /// First hides all three slots of the side, then shows each non-null hero at its 1-based
        /// pos offset by start. For example, opponent pos 2 lands in heroSlots[2 + 3 - 1] =
        /// heroSlots[4].
        /// </summary>
        public void SetTeam(bool isSelf, List<DataBattleHero> heroes)
        {
            // to defination.
            var start = isSelf ? 0 : 3;
            var len = (isSelf ? 3 : 6);

            for (var i = start; i < len; i++)
            {
                heroSlots[i].gameObject.SetActive(false);
            }

            for (var i = 0; i < heroes.Count; i++)
            {
                var battleHero = heroes[i];

                if (battleHero != null && battleHero.hero != null)
                {
                    var idx = battleHero.pos;
                    var hero = battleHero.hero;
                    var temp = heroSlots[idx + start - 1];

                    temp.fighting.gameObject.SetActive(false);
                    temp.gameObject.SetActive(true);
                    temp.hero.LoadAsnyc(Res.Items(hero.icon));
                    // Resets the portrait tint to white, clearing the red that UpdateSlot sets
                    // when a hero leaves.
                    temp.hero.color = new Color { r = 1, g = 1, b = 1, a = 1 };
                }

            }
        }

        /// <summary>
        /// Fills the side's slots in list order rather than by pos, uses Load instead of LoadAsnyc,
        /// and hides the remaining slots. For example, an opponent list of 2 fills slots 3 and 4
        /// and hides slot 5.
        /// </summary>
        public void SetTeam(bool isSelf, List<VoUserHero> heroes)
        {
            // to defination.
            var start = isSelf ? 0 : 3;
            var end = isSelf ? 3 : 6;
            var len = heroes.Count;

            for (var i = start; i < end; i++)
            {
                var temp = heroSlots[i];

                if (i < len + start)
                {
                    temp.fighting.gameObject.SetActive(false);
                    temp.gameObject.SetActive(true);
                    temp.hero.Load(Res.Items(heroes[i - start].icon));
                    temp.hero.color = new Color { r = 1, g = 1, b = 1, a = 1 };
                }
                else
                {
                    temp.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// pos is 0-based within the side. An arriving hero resets the side's HP bar to full and
        /// shows the fighting marker, while a leaving hero hides both and tints the portrait red.
        /// </summary>
        public void UpdateSlot(bool isSelf, bool isCome, int pos)
        {
            // 更新血条
            var tempPB = hps[isSelf ? 0 : 1];
            var tempSlot = heroSlots[pos + (isSelf ? 0 : 3)];

            if (isCome)
            {
                tempPB.SetValue(1, 0);
                tempPB.gameObject.SetActive(true);
                tempSlot.fighting.SetActive(true);
            }
            else
            {
                tempPB.gameObject.SetActive(false);
                tempSlot.fighting.SetActive(false);
                tempSlot.hero.color = Color.red;
            }
        }

        public void HeroSkillStartup(bool isSelf)
        {
            var super = heroSupers[isSelf ? 0 : 1];

            // Nothing plays if no super has been created for this side yet.
            if (super == null) return;

            // 打开技能动画
            super.SetActive(true);
			
			// Shows the instance and restarts, including delays, the DOTween tweens whose target
			// is its first child Animation component.
			super.GetComponentInChildren<Animation>().DORestart(true);

            // A one-shot MTimer hides the instance again after one second.
            MTimer.Do(delegate
            {
                super.SetActive(false);
            }).Wait(1f).Once();
        }
    }
}
