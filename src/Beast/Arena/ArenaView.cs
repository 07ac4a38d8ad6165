/*
 * Displays the arena screen and does not decide anything itself. It exposes the buttons and slot
 * lists that the mediator wires up, and setters that write data into texts, images, slots and
 * reward widgets. Coroutines delay the hero refresh, the star-got particle and the hiding of
 * unlock particles. Slot positions arrive 1-based and are turned into list indices by subtracting
 * one.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;
using Beast.Common;
using Beast.Data;
using Beast.i18n;
using Beast.MVC;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;
using Screen = UnityEngine.Screen;

namespace Beast.Arena
{
    public class ArenaView : View
    {
        /// <summary>
        /// Indexed by slot pos minus one, so list order must match slot positions.
        /// </summary>
        public List<HeroSlot> heroSlots = new List<HeroSlot>();

        public List<EquipmentSlot> equipmentSlots = new List<EquipmentSlot>();
        
        [SerializeField]
        private Text numRank;

        [SerializeField]
        private Text txtProgress;
        [SerializeField]
        private Text numGrade;

        public Image curGradeImage;

        [SerializeField]
        private ProgressBar gradeProgress;

        [SerializeField]
        private GameObject reward1;

        [SerializeField]
        private GameObject reward2;

        [SerializeField]
        private Image slot3;

        [SerializeField]
        private Image slot4;

        [SerializeField]
        private ParticleSystem place3;

        [SerializeField]
        private ParticleSystem place4;
        [SerializeField]
        private List<ParticleSystem> heroEffects;

        [SerializeField]
        private StarMoveEffect starMoveEffect;
        
        [SerializeField]
        private ParticleSystem starGotEffect;
        [SerializeField] 
        private GameObject hasNewRank;
        [SerializeField]
        private GameObject hasNewRevange;

        [SerializeField] private EggCreate eggCreate;

        [SerializeField] private GameObject lockGO;

        [SerializeField] private ParticleSystem arenaUnlockEffect;

        public UnityEngine.GameObject currentReward;

        public UnityEngine.GameObject rewardListHost;

        public NSUListView.IUListView rewardList;

        private List<System.Object> rewardListDatas;
        
        public Button rewardClaimBtn;

        public Button rewardShowBtn;
    
        public Image noClaimImage;
        
        public Button showRewardListBtn;

        public Button hideRewardListBtn;

        public Button rankBtn;

        public Button startBtn;

        public Button revangeBtn;

        public HeartMoveEffect heartMoveEffect;

        /// <summary>
        /// Both reward panels start hidden; the mediator later shows the list through the popup
        /// manager.
        /// </summary>
        protected override void Awake()
        {
            currentReward.gameObject.SetActive(false);
            rewardListHost.gameObject.SetActive(false);
        }

        public void SetHeroes(List<VoUserHeroSlot> heroTeam)
        {
            // Every pos in heroTeam must lie between 1 and the number of hero slots.
            heroTeam.ForEach(x => heroSlots[x.pos-1].SetData(x));
        }
        
        // 请求武将数据后更新武将数据
        public void UpdateHeroes(List<VoUserHeroSlot> heroTeam)
        {
            StartCoroutine(DelayUpdateHeroes(heroTeam));
        }

        //延迟更新武将
        private IEnumerator DelayUpdateHeroes(List<VoUserHeroSlot> heroTeam)
        {
            // The refresh waits 0.7 seconds; if the object is deactivated first, Unity stops the
            // coroutine and the slots keep their old data.
            yield return new WaitForSeconds(0.7f);
            SetHeroes(heroTeam);
        }

        // 更换武将后更新武将数据
        public void ChangeHero(int pos, VoUserHeroSlot hero)
        {
            StartCoroutine(DelayShowHero(pos,hero));
        }

        // 更换武将后更新武将数据
        private IEnumerator DelayShowHero(int pos, VoUserHeroSlot hero)
        {
            Debug.Log("Delay show");
            yield return new WaitForSeconds(0.7f);
            heroSlots[pos - 1].SetData(hero);
        }

        public void SetEquipments(List<VoUserEquipmentSlot> arenaEquipments)
        {
            // Only the slots in the list are updated; locked slots get their display through
            // SetEquipemtUnlockInfos instead.
            arenaEquipments.ForEach(x => equipmentSlots[x.pos-1].SetEquipmentInfo(x));

        }

        public void SetEquipemtUnlockInfos(XlsEquipmentUnlock info)
        {
            equipmentSlots[info.place-1].SetUnLockInfo(info);
        }
        
        
        public void SetRank(int rank)
        {
            numRank.text = rank.ToString();
        }

        /// <summary>
        /// The bar value is curScore divided by right. Example: score 30 with right 100 gives 0.3
        /// and the text "30/100"; with the defaults, the bar value equals the score and the text
        /// reads "score/1".
        /// </summary>
        public  void SetGradeInfo(string grade,string res,int curScore ,int left =0,int right=1)
        {
            numGrade.text = grade.i18n();
            curGradeImage.LoadAsnyc(Res.Items(res));
            gradeProgress.SetValue(curScore*1.0f/right);
            txtProgress.text = curScore + "/" + right;
        }
        

     

        public void SetCurrentReward(DataRandkReward data)
        {
            // Null data leaves both widgets unchanged; the second reward is hidden when the grade
            // has only one row.
            if (data!=null)
            {
                reward1.GetComponent<RewardRender>().SetData(data.reward1);
                if (data.reward2!=null)
                {
                    reward2.SetActive(true);
                    reward2.GetComponent<RewardRender>().SetData(data.reward2);
                }
                else
                {
                    reward2.SetActive(false);
                }
            }

        }

        public void SetRewardList(List<System.Object> datas)
        {
            // The list is also kept in rewardListDatas as well as given to the list view.
            rewardListDatas = datas;
            rewardList.SetData(datas);
        }

        public void PlayStarMoveEffect(int star)
        {        
            // The star flight starts at once, and the star-got particle follows 1.5 seconds later.
            starMoveEffect.Play(star,true);
            StartCoroutine(GotStar());
            
        }

        private IEnumerator  GotStar()
        {
            yield return new WaitForSeconds(1.5f);
            starGotEffect.Play();
        }

        public void PlayCreateEgg(string icon)
        {
            eggCreate.Play(icon);
        }

        public void ShowUnlockEffct(int place)
        {
            // Only places 3 and 4 have unlock particles; any other place does nothing. Each
            // particle is shown, played, and hidden again after 0.5 seconds.
            if (place == 3)
            {
                place3.gameObject.SetActive(true);
                place3.Play();
                StartCoroutine(DelayHide(0.5f,place3.gameObject));
              
            }

            if (place == 4)
            {
                place4.gameObject.SetActive(true);
                place4.Play();
                StartCoroutine(DelayHide(0.5f,place4.gameObject));
            }
            
            
            
        }

        private IEnumerator  DelayHide(float sec,GameObject go)
        {
            yield return new WaitForSeconds(sec);
            go.SetActive(false);
        }
        public void ShowHeroEffect(int place)
        {
            // place is a 0-based index into heroEffects; the caller converts from the 1-based slot
            // position.
            heroEffects[place].Play();
        }

        public void SetHasNewRank(bool value)
        {
            hasNewRank.SetActive(value);
        }
        
        public void SetHasNewRevange(bool value)
        {
            hasNewRevange.SetActive(value);
        }
        
        public void SetArenaLock(bool value)
        {
            // True shows the lock overlay over the arena.
            lockGO.SetActive(value);
        }

        public void PlayArenaUnlockEffect()
        {
        }
    }
}
