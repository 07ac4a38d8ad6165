/*
 * Drives the post-battle results screen. A controller calls Show to reset every panel, then calls
 * the Set methods to fill in the win or loss, star counts, heroes, rewards, grade and opponent
 * data. Star reveals, bonus-bar fills and the friend photo download run as coroutines on this
 * component, and Unity only starts coroutines on an active GameObject, which Show ensures. The two
 * bonus bars fill in small timed steps and fly star fragments toward their targets at fixed fill
 * points, then return each fragment to the position recorded in Awake. Button clicks are passed on
 * through the public Action fields, and the experience and grade bars hand their animation to
 * ProgressBarEffect components.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Beast.Data;
using UnityEngine.UI;
using Beast.Common;
using Beast.MVC;


namespace Beast.BattleResult
{

    public class BattleResultView : View
    {
        [SerializeField]
        GameObject winPanel;
        [SerializeField]
        GameObject losePanel;
        [SerializeField]
        GameObject firstPage;
        [SerializeField]
        GameObject secondPage;
        [SerializeField]
        GameObject userSummary;
        [SerializeField]
        GameObject userSummaryWorld;
        [SerializeField]
        GameObject FriedRewardGO;
        [SerializeField]
        RawImage userPhoto;
        [SerializeField]
        Image avatarImage;
        [SerializeField]
        Text nameTxt;


        /// <summary>
        /// Visibility roots for arena hero entries. Index i is shown together with heroSlots[i], so
        /// both lists must line up.
        /// </summary>
        [SerializeField]
        List<GameObject> heroGOs;
        [SerializeField]
        List<GameObject> worldHeroGOs;
        [SerializeField]
        Button contineBtn;
        [SerializeField]
        GameObject userReward1GO;
        [SerializeField]
        GameObject userReward2GO;
        [SerializeField]
        GameObject userReward3GO;

        [SerializeField]
        RewardRender useReward1;
        [SerializeField]
        RewardRender userReweard2;
        [SerializeField]
        RewardRender userReward3;


        [SerializeField]
        GameObject firendReward1GO;
        [SerializeField]
        GameObject friendReward2GO;
        [SerializeField]
        GameObject friendReward3GO;

        [SerializeField]
        RewardRender friendReward1;
        [SerializeField]
        RewardRender friendReweard2;
        [SerializeField]
        RewardRender friendReward3;

        [SerializeField]
        Button backBtn;
        [SerializeField]
        Button faliedBackBtn;
        [SerializeField]
        Button shareBtn;
        public Button shopBtn;
        public Button shardBtn;
        public Button reinforceBtn;
        [SerializeField]
        GameObject gradeInfo;
        [SerializeField]
        Text arenaAddExp;
        [SerializeField]
        Image gradeImage;
        [SerializeField]
        Text rankTxt;
        [SerializeField]
        Text scoreTxt;
        [SerializeField]
        ProgressBar scorePb;
        [SerializeField]
        UserSummary opppentSummary;
        [SerializeField]
        RawImage friendImage;
        [SerializeField]
        Text friendNameTxt;
        [SerializeField]
        GameObject opppentGradeInfo;
        [SerializeField]
        Image oppentGradeImage;
        [SerializeField]
        Text oppentScoreTxt;
        [SerializeField]
        ProgressBar oppentScorePb;
        [SerializeField]
        ProgressBar starPb;//胜利获得星星进度条
        [SerializeField]
        Text timeLeftTxt;
        [SerializeField]
        Text winStreakTxt;
        [SerializeField]
        ProgressBar arenaStarPb;//竞技场好友进度条
        [SerializeField]
        List<GameObject> stars;
        [SerializeField]
        ParticleSystem gradeEffect;
        [SerializeField]
        List<GameObject> smallStars;//三个移动的星星碎片
        [SerializeField]
        List<GameObject> targets;
        [SerializeField]
        List<GameObject> arenaStars;
        [SerializeField]
        List<GameObject> arenaSmallStars;//竞技场5个移动星星碎片
        [SerializeField]
        List<GameObject> arenaTargets;
        [SerializeField]
        GameObject arenaBox;
        [SerializeField]
        GameObject worldBox;
        [SerializeField]
        GameObject arenaLoseBox;
        [SerializeField]
        GameObject worldLoseBox;
        [SerializeField]
        Text extraLvExp;//加隐藏关额外经验
        [SerializeField]
        List<ProgressBarEffect> arenaHeroPbEffects;//竞技场英雄等级特效
        [SerializeField]
        List<ProgressBarEffect> worldHeroPbEffects;//世界英雄等级特效
        [SerializeField]
        ProgressBarEffect selfLevelBarEffect;
        [SerializeField]
        ProgressBarEffect selfWorldLevelBarEffect;
        [SerializeField]
        ProgressBarEffect selfGradeBarEffect;//我的评分进度条

        public Action OnBack;
        public Action OnShare;
        public Action OnReinForce;
        public Action OnShop;

        /// <summary>
        /// Filled by index alongside heroGOs, so it needs at least as many entries as the hero list
        /// passed to SetArenaHeroes.
        /// </summary>
        public List<BattleResultHeroSummary> heroSlots = new List<BattleResultHeroSummary>();
        public List<BattleResultHeroSummary> worldHeroSlots = new List<BattleResultHeroSummary>();

        /// <summary>
        /// Built in Awake from the three serialized reward objects so the reset and fill code can
        /// loop over them. The order there fixes which reward lands in which slot.
        /// </summary>
        List<GameObject> userRewardGOs = new List<GameObject>();
        List<RewardRender> userRewards = new List<RewardRender>();

        List<GameObject> friendRewardGOs = new List<GameObject>();
        List<RewardRender> friendRewards = new List<RewardRender>();

        /// <summary>
        /// Start positions of the star fragments, captured once in Awake. After each flight a
        /// fragment is put back here, so the next screen replays from the same spot.
        /// </summary>
        List<Vector3> orginalPositions = new List<Vector3>();
        List<Vector3> arenaOrginalPositions = new List<Vector3>();

        /// <summary>
        /// Seconds each star fragment takes to fly to its target while growing to double size.
        /// </summary>
        const float duration = 0.48f;

        protected override void Awake()
        {

            // The reward lists are filled before ResetWinPanel because that method hides rewards
            // by looping over these lists. Run earlier, it would find them empty and hide nothing.
            userRewardGOs.Add(userReward1GO);
            userRewardGOs.Add(userReward2GO);
            userRewardGOs.Add(userReward3GO);

            friendRewardGOs.Add(firendReward1GO);
            friendRewardGOs.Add(friendReward2GO);
            friendRewardGOs.Add(friendReward3GO);

            ResetWinPanel();
            AddEventListener();
            // Positions are read here, before any tween has moved the fragments, so they match the
            // layout as placed in the scene.
            for (int i = 0; i < smallStars.Count; i++)
            {
                orginalPositions.Add(smallStars[i].transform.localPosition);

            }

            for (int i = 0; i < arenaSmallStars.Count; i++)
            {
                arenaOrginalPositions.Add(arenaSmallStars[i].transform.localPosition);

            }

            // Both star boxes stay hidden until SetStar or SetArenaStar switches one of them on.
            arenaBox.SetActive(false);
            worldBox.SetActive(false);
        }


        public void Show()
        {
            // Reset runs before activation so panels left from a previous battle never flash on
            // screen. Call this before any Set method that starts a coroutine.
            Reset();
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void SetWin()
        {
            winPanel.SetActive(true);
        }

        public void SetLose(bool isArena)
        {
            // Exactly one of the two lose boxes ends up visible: isArena true shows the arena box
            // and hides the world box.
            arenaLoseBox.SetActive(isArena);
            worldLoseBox.SetActive(!isArena);

            losePanel.SetActive(true);
        }

        void AddEventListener()
        {
            contineBtn.onClick.AddListener(() => {
                // Moves from the first page to the second. ResetWinPanel brings back the first
                // page for the next showing.
                firstPage.gameObject.SetActive(false);
                secondPage.gameObject.SetActive(true);
            });

            backBtn.onClick.AddListener(() => {
                OnBack.TryCall();
            });

            // Both back buttons raise the same OnBack, so the caller handles the exit the same way
            // after a win or a loss.
            faliedBackBtn.onClick.AddListener(() => {
                OnBack.TryCall();
            });

            shareBtn.onClick.AddListener(() => {
                OnShare.TryCall();
            });

            reinforceBtn.onClick.AddListener(() => {
                OnReinForce.TryCall();
            });

            shopBtn.onClick.AddListener(() => {
                OnShop.TryCall();
            });
        }

        void Reset()
        {
            // Both outcome panels end up hidden, so the caller must then choose one with SetWin or
            // SetLose.
            winPanel.SetActive(false);
            losePanel.SetActive(false);

            //clear old data
            ResetWinPanel();
            ResetLosePanel();
        }

        void ResetWinPanel()
        {
            // Every optional section is hidden here, so each Set method only switches on what it
            // fills. Anything not set for this battle stays hidden.
            firstPage.gameObject.SetActive(true);
            secondPage.gameObject.SetActive(false);
            opppentGradeInfo.SetActive(false);
            FriedRewardGO.SetActive(false);
            userSummary.gameObject.SetActive(false);
            userSummaryWorld.gameObject.SetActive(false);
            heroGOs.ForEach((x) => {
                x.gameObject.SetActive(false);
            });

            worldHeroGOs.ForEach((x) => {
                x.gameObject.SetActive(false);
            });
            userRewardGOs.ForEach((x) => {
                x.gameObject.SetActive(false);
            });
            friendRewardGOs.ForEach((x) => {
                x.gameObject.SetActive(false);
            });

            stars.ForEach((x) => {
                x.SetActive(false);
            });

            // Fragments hidden by a previous flight come back for the next one.
            smallStars.ForEach((x) => x.SetActive(true));
            arenaSmallStars.ForEach((x) => x.SetActive(true));
        }

        void ResetLosePanel()
        {

        }

        public void SetStar(int star)
        {
            worldBox.SetActive(true);
            stars.ForEach((x) => {
                x.SetActive(false);
            });

            // Each star gets its own delayed coroutine after (i + 1) * 0.6 seconds. For star = 3,
            // the stars appear at 0.6, 1.2 and 1.8 seconds. star must not exceed the size of
            // stars, and zero shows the box with no stars.
            for (int i = 0; i < star; i++)
            {
                StartCoroutine(ShowStar((i + 1) * 0.6f, i));
            }
        }

        public void SetArenaStar(int star)
        {
            arenaBox.SetActive(true);
            arenaStars.ForEach((x) => {
                x.SetActive(false);
            });

            // Works like SetStar with a 0.5 second lead and 0.7 second spacing. For star = 2, the
            // stars appear at 1.2 and 1.9 seconds.
            for (int i = 0; i < star; i++)
            {
                StartCoroutine(ShowArenaStar((i + 1) * 0.7f + 0.5f, i));
            }
        }

        IEnumerator ShowStar(float delay, int psIndex)
        {
            yield return new WaitForSeconds(delay);
            stars[psIndex].gameObject.SetActive(true);

            // OnStart sets the star to double size just before the appended tween shrinks it back
            // to 1 over 0.5 seconds with a bounce, which gives a stamp-in effect.
            DOTween.Sequence().OnStart(() => stars[psIndex].transform.localScale = Vector3.one * 2).Append(stars[psIndex].transform.DOScale(1, 0.5f).SetEase(Ease.OutBounce));
        }

        IEnumerator ShowArenaStar(float delay, int psIndex)
        {
            yield return new WaitForSeconds(delay);
            arenaStars[psIndex].gameObject.SetActive(true);

            DOTween.Sequence().OnStart(() => arenaStars[psIndex].transform.localScale = Vector3.one * 2).Append(arenaStars[psIndex].transform.DOScale(1, 0.5f).SetEase(Ease.OutBounce));
        }

        public void SetArenaUserSummary(VoUserProfile profile)
        {
            userSummary.gameObject.SetActive(true);
            userSummary.GetComponent<UserSummary>().SetData(profile);

            // The avatar and name fields are shared with SetWorldUserSummary, so whichever of the
            // two runs last decides what they show.
            avatarImage.sprite = Resources.Load<Sprite>(Res.Items(profile.AvatarIcon()));
            nameTxt.text = profile.name;
        }

        public void SetWorldUserSummary(VoUserProfile profile)
        {
            userSummaryWorld.gameObject.SetActive(true);
            userSummaryWorld.GetComponent<UserSummary>().SetData(profile);

            avatarImage.sprite = Resources.Load<Sprite>(Res.Items(profile.AvatarIcon()));
            nameTxt.text = profile.name;
        }

        public void SetOppentSummary(VoUserProfile profile)
        {
            opppentSummary.SetData(profile);
        }

        public void SetFriendInfo(string photo, string name)
        {
            friendNameTxt.text = name;
            // The name appears at once, while the photo arrives later from its coroutine.
            StartCoroutine(SetFriendPhoto(photo));
        }

        IEnumerator SetFriendPhoto(string photo)
        {
            // Downloads the image from the photo URL and assigns its texture once the request has
            // finished.
            var www = new WWW(photo);
            yield return www;
            friendImage.texture = www.texture;
        }

        public void SetArenaHeroes(List<VoUserHero> list)
        {
            if (list != null)
            {
                // Shows one hero entry per list item, by index. Entries past the list's end stay
                // hidden from ResetWinPanel, and a null list shows none. The list must not be
                // longer than heroGOs or heroSlots.
                for (int i = 0; i < list.Count; i++)
                {
                    heroGOs[i].gameObject.SetActive(true);
                    heroSlots[i].SetData(list[i]);
                }
            }
        }

        public void SetWorldHeroes(List<VoUserHero> list)
        {
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    worldHeroGOs[i].gameObject.SetActive(true);
                    worldHeroSlots[i].SetData(list[i]);
                }
            }
        }

        public void SetUserRewards(List<ShowItemData> list)
        {
            if (list != null)
            {
                // Fills at most as many slots as exist, which is three. With five items only the
                // first three appear, and a null list leaves every slot hidden.
                for (int i = 0; i < Mathf.Min(userRewardGOs.Count, list.Count); i++)
                {
                    userRewardGOs[i].gameObject.SetActive(true);
                    userRewardGOs[i].GetComponent<RewardRender>().SetData(list[i]);
                }
            }
        }

        public void SetFriendRewards(List<ShowItemData> list)
        {
            // The friend reward area is switched on even for a null list, which leaves it visible
            // with no items.
            FriedRewardGO.SetActive(true);

            if (list != null)
            {
                for (int i = 0; i < Mathf.Min(friendRewardGOs.Count, list.Count); i++)
                {
                    friendRewardGOs[i].gameObject.SetActive(true);
                    friendRewardGOs[i].GetComponent<RewardRender>().SetData(list[i]);
                }
            }
        }


        public void SetGradeInfo(string oldRes, int oldScore, int oldTotalScore, bool isUp = false,
                                 string newRes = null, int newScore = 0, int newTotalScore = 0)
        {
            // Shows the old grade first and then animates to the new score. For example, oldScore
            // 30 with oldTotalScore 100 starts the bar at 0.3 with the text 30/100.
            gradeImage.LoadAsnyc(Res.Items(oldRes));
            scorePb.SetValue(oldScore * 1f / oldTotalScore);
            float barTemp = oldScore * 1f / oldTotalScore;

            scoreTxt.text = oldScore + "/" + oldTotalScore;

            if (!isUp)
            {
                // Without a grade-up the total is unchanged, so the target also divides by
                // oldTotalScore. Old 30/100 to new 45/100 runs from 0.3 to 0.45, and 0 is passed
                // as the count.
                var value = newScore * 1f / oldTotalScore;
                selfGradeBarEffect.Play(barTemp, value, 0, null, () => {
                    scoreTxt.text = newScore + "/" + oldTotalScore;
                });
            }
            else
            {
                // On a grade-up the target divides by newTotalScore and 1 is passed as the count.
                // Old 90/100 to new 10/50 starts at 0.9 and targets 0.2.
                var value = newScore * 1f / newTotalScore;
                selfGradeBarEffect.Play(barTemp, value, 1,
                                        () => {
                                            Debug.Log("Show grade level up effect");
                                            gradeEffect.Play();
                                            StartCoroutine(DelaySetGradeImage(newRes));
                                        },
                                        () => {
                                            scoreTxt.text = newScore + "/" + newTotalScore;
                                        });
            }
        }
        //升级以后换评分图片
        IEnumerator DelaySetGradeImage(string res)
        {
            yield return new WaitForSeconds(.2f);
            gradeImage.LoadAsnyc(Res.Items(res));
        }

        public void SetNewGradeInfo()
        {
        }

        public void SetOppentGradeInfo(int gradeIdx, string res, int curScore, int left = 0, int right = 1)
        {
            opppentGradeInfo.SetActive(true);
            oppentGradeImage.LoadAsnyc(Res.Items(res));
            // right is the grade's total score and the only divisor. curScore 40 with right 100
            // gives a 0.4 bar and the text 40/100.
            oppentScorePb.SetValue(curScore * 1f / right);
            oppentScoreTxt.text = curScore + "/" + right;
        }

        public void SetTimeLeft(int sec, float value)
        {
            timeLeftTxt.text = sec + "s";
            // value is capped at 1 so the fill stops at a full bar. sec is only shown as text.
            StartCoroutine(SetTimeLeftProgress(0, value > 1 ? 1 : value));
        }

        public void SetWinStreak(int times, float value)
        {
            winStreakTxt.text = times.ToString();
            // Same cap as the time bar. times is only shown as text.
            StartCoroutine(SetWinStreakProgress(0, value > 1 ? 1 : value));
        }


        IEnumerator SetTimeLeftProgress(float current, float value)
        {
            // Each call waits 0.05 seconds, advances the bar by 0.05 and starts the next call
            // while current is below value + 0.01. Fragments launch at fill 0, around 0.5 and
            // around 1.0. The ranges allow for float drift from repeated adds. For value 0.6 the
            // bar steps 0.05 up to 0.65, launches the first two fragments and stops, so the final
            // fill can pass value by up to one step.
            yield return new WaitForSeconds(0.05f);

            // current is exactly 0 only on the first call, so the first fragment always flies,
            // even when value is 0.
            if (current == 0)
            {
                smallStars[0].transform.DOLocalMove(targets[0].transform.localPosition, duration);
                // OnComplete hides the fragment and restores its recorded position and scale, so a
                // later run starts from the same layout.
                smallStars[0].transform.DOScale(new Vector3(2, 2, 1), duration).OnComplete(() => {
                    smallStars[0].SetActive(false);
                    smallStars[0].transform.localPosition = orginalPositions[0];
                    smallStars[0].transform.localScale = Vector3.one;
                });
            }
            if (current >= .5f && current < .55f)
            {
                smallStars[1].transform.DOLocalMove(targets[1].transform.localPosition, duration);
                smallStars[1].transform.DOScale(new Vector3(2, 2, 1), duration).OnComplete(() => {
                    smallStars[1].SetActive(false);
                    smallStars[1].transform.localPosition = orginalPositions[1];
                    smallStars[1].transform.localScale = Vector3.one;

                });
            }
            if (current > .99f && current <= 1.01f)
            {
                smallStars[2].transform.DOLocalMove(targets[2].transform.localPosition, duration);
                smallStars[2].transform.DOScale(new Vector3(2, 2, 1), duration).OnComplete(() => {
                    smallStars[2].SetActive(false);
                    smallStars[2].transform.localPosition = orginalPositions[2];
                    smallStars[2].transform.localScale = Vector3.one;
                });
            }

            current += 0.05f;
            starPb.SetValue(current);

            if (current < value + 0.01f)
            {
                StartCoroutine(SetTimeLeftProgress(current, value));
            }

        }



        IEnumerator SetWinStreakProgress(float current, float value)
        {
            // Steps like SetTimeLeftProgress but by 0.02, with five fragments at about 0.2, 0.4,
            // 0.6, 0.8 and 1.0. Each range is 0.02 wide, so one step lands in it, and nothing
            // launches at 0. For value 0.5 the first two fragments fly and the bar stops at about
            // 0.52.
            yield return new WaitForSeconds(0.05f);

            if (current > .19f && current < .21f)
            {
                arenaSmallStars[0].transform.DOLocalMove(arenaTargets[0].transform.localPosition, duration);
                arenaSmallStars[0].transform.DOScale(new Vector3(2, 2, 1), duration).OnComplete(() => {
                    arenaSmallStars[0].SetActive(false);
                    arenaSmallStars[0].transform.localPosition = arenaOrginalPositions[0];
                    arenaSmallStars[0].transform.localScale = Vector3.one;

                });
            }
            if (current > .39f && current < .41f)
            {
                arenaSmallStars[1].transform.DOLocalMove(arenaTargets[1].transform.localPosition, duration);
                arenaSmallStars[1].transform.DOScale(new Vector3(2, 2, 1), duration).OnComplete(() => {
                    arenaSmallStars[1].SetActive(false);
                    arenaSmallStars[1].transform.localPosition = arenaOrginalPositions[1];
                    arenaSmallStars[1].transform.localScale = Vector3.one;

                });
            }
            if (current > .59f && current < .61f)
            {
                arenaSmallStars[2].transform.DOLocalMove(arenaTargets[2].transform.localPosition, duration);
                arenaSmallStars[2].transform.DOScale(new Vector3(2, 2, 1), duration).OnComplete(() => {
                    arenaSmallStars[2].SetActive(false);
                    arenaSmallStars[2].transform.localPosition = arenaOrginalPositions[2];
                    arenaSmallStars[2].transform.localScale = Vector3.one;

                });
            }

            if (current > .79f && current < .81f)
            {
                arenaSmallStars[3].transform.DOLocalMove(arenaTargets[3].transform.localPosition, duration);
                arenaSmallStars[3].transform.DOScale(new Vector3(2, 2, 1), duration).OnComplete(() => {
                    arenaSmallStars[3].SetActive(false);
                    arenaSmallStars[3].transform.localPosition = arenaOrginalPositions[3];
                    arenaSmallStars[3].transform.localScale = Vector3.one;

                });
            }
            if (current > .99f && current <= 1.01f)
            {
                arenaSmallStars[4].transform.DOLocalMove(arenaTargets[4].transform.localPosition, duration);
                arenaSmallStars[4].transform.DOScale(new Vector3(2, 2, 1), duration).OnComplete(() => {
                    arenaSmallStars[4].SetActive(false);
                    arenaSmallStars[4].transform.localPosition = arenaOrginalPositions[4];
                    arenaSmallStars[4].transform.localScale = Vector3.one;

                });
            }

            // The bar is updated after the fragment checks, so a fragment launches based on the
            // fill shown in the previous step.
            current += 0.02f;
            arenaStarPb.SetValue(current);

            if (current < value + 0.01f)
            {
                StartCoroutine(SetWinStreakProgress(current, value));
            }
        }

        //set world bar effect
        public void SetWorldHeroBarEffect(int index, float start, float end, int times)
        {
            // index picks the effect that matches the hero slot filled by SetWorldHeroes. start,
            // end and times go straight to ProgressBarEffect.Play.
            worldHeroPbEffects[index].Play(start, end, times);
        }

        //set arena bar effect
        public void SetArenaHeroBarEffect(int index, float start, float end, int times)
        {
            // index must match the slot order used by SetArenaHeroes, so each effect animates the
            // bar of the hero shown there.
            arenaHeroPbEffects[index].Play(start, end, times);
        }

        //set self level bar effect
        public void SetSelfLevelBarEffect(float start, float end, int times)
        {
            // Animates the arena player level bar. selfWorldLevelBarEffect below does the same for
            // the world layout.
            selfLevelBarEffect.Play(start, end, times);
        }

        public void SetSelfWorldLevelBarEffect(float start, float end, int times)
        {
            selfWorldLevelBarEffect.Play(start, end, times);
        }

        public void SetArenaAddExp(int value)
        {
            // Only sets the text, with a leading plus sign: 25 shows as +25.
            arenaAddExp.text = "+" + value;
        }

    }
}
