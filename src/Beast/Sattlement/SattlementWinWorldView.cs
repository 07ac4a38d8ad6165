/*
 * Plays the win screen's animations and fills its widgets with the data it is handed. Stars bounce
 * in one by one, and star points fly onto them while the time label slides along. A coroutine then
 * fills the score bar in small steps. Reward panels and hero slots start hidden in Awake, and only
 * the setters turn them on. NextStage swaps the first stage object for the second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UniRx;
using Beast.Common;
using DG.Tweening;
using System.Collections.Generic;
using Beast.Data;
using Beast.MVC;
using Beast.i18n;
using Beast.BattleResult;

namespace Beast.Sattlement
{
    public class SattlementWinWorldView : View
    {
        [SerializeField]
        private GameObject[] stars;

        [SerializeField]
        private GameObject[] starPoints;

        [SerializeField]
        private ProgressBar scoreProgressBar;

        [SerializeField]
        private GameObject[] stages;

        [SerializeField]
        private Image avatar;

        [SerializeField]
        private Text level;

        [SerializeField]
        private ProgressBar expProgressBar;

        [SerializeField]
        private Text userName;

        [SerializeField]
        private Text timeLeft;

        [SerializeField]
        private BattleResultHeroSummary[] heroes;

        [SerializeField]
        private UserRewardPnl selfRewardPnl;

        [SerializeField]
        private UserRewardPnl friendRewardPnl;

        public Button continueBtn;
        public Button backBtn;
        public Button shareBtn;

        /// <summary>
        /// Gap in seconds between consecutive star and star-point animations.
        /// </summary>
        private float delay = 0.4f;

        public void NextStage()
        {
            stages[0].SetActive(false);
            stages[1].SetActive(true);
        }

        public void SetTimeLeft(int count)
        {
            timeLeft.text = count + "S";
        }

        /// <summary>
        /// Star i starts at double scale and is shown when its tween begins. It bounces down to
        /// normal size after (i + 1) × 0.4 s, so three stars appear at 0.4, 0.8 and 1.2 s. count
        /// must not exceed the length of the stars array.
        /// </summary>
        public void SetStars(int count)
        {
            var basecount = 1;
            for (int i = 0; i < count; i++)
            {
                var point = stars[i];
                point.transform.localScale = new Vector3(2f, 2f, 1f);
                point.transform.DOScale(1f, 0.5f).SetEase(Ease.OutBounce).OnStart(() => {
                    point.SetActive(true);
                }).SetDelay((i + basecount) * this.delay);

            }
        }


        public void SetUserRewardInfo(string name, string avatarRes, List<ShowItemData> rewardDatas)
        {
            selfRewardPnl.gameObject.SetActive(true);
            selfRewardPnl.userName.text = name;
            selfRewardPnl.userAvatar.LoadAsnyc(Res.Items(avatarRes));
            selfRewardPnl.rewardDatas = rewardDatas;
        }

        /// <summary>
        /// The photo is downloaded asynchronously, so the name and rewards show before the picture.
        /// When it arrives, a sprite sized to the avatar image's rect with a centred pivot replaces
        /// the avatar.
        /// </summary>
        public void SetFriendRewardInfo(string name, string photoUrl, List<ShowItemData> rewardDatas)
        {
            friendRewardPnl.gameObject.SetActive(true);
            friendRewardPnl.userName.text = name;
            friendRewardPnl.rewardDatas = rewardDatas;
            var img = friendRewardPnl.userAvatar;
            ObservableWWW.GetWWW(photoUrl).Subscribe(x => {
                img.sprite = Sprite.Create(x.texture, friendRewardPnl.userAvatar.rectTransform.rect, new Vector2(0.5f, 0.5f));
            });
        }

        public void SetWinStreak(int value)
        {
            // Clamping keeps the starPoints index in range, but the stars array must also hold at
            // least this many entries.
            value = Mathf.Clamp(value, 0, starPoints.Length);
            if (value > 0)
                this.timeLeft.transform.DOLocalMoveX(starPoints[value - 1].transform.localPosition.x, this.delay * value);
            var basecount = 3;
            for (int i = 0; i < value; i++)
            {
                var point = starPoints[i];
                var pos = this.stars[i].transform.localPosition;
                point.transform.DOLocalMove(pos, this.delay).OnComplete(() => {
                    point.SetActive(false);
                }).SetDelay(this.delay * (i + 1));
            }

            // The bar fills to value / 3 in steps of speedRate. For example, value 2 gives max ≈
            // 0.667 and speedRate 0.016.
            var max = 1f * value / basecount;
            var speedRate = delay * value / 50;

            StartCoroutine(SetProgress(speedRate, max));
        }

        /// <summary>
        /// Resets the bar, raises it by speed every speed seconds, then sets the exact target to
        /// absorb rounding in the step count. For value 2 that is round(0.667 / 0.016) = 42, giving
        /// 41 waits of about 0.66 s in total.
        /// </summary>
        IEnumerator SetProgress(float speed, float value)
        {
            scoreProgressBar.SetValue(0f, 0f);
            int count = (int)Mathf.Round(value / speed);
            for (int i = 1; i < count;i++)
            {
                scoreProgressBar.SetValue(speed * i, 0f);
                yield return new WaitForSeconds(speed);
            }
            scoreProgressBar.SetValue(value, 0f);

        }

        /// <summary>
        /// Shows one slot per hero, so the list must not be longer than the heroes array.
        /// </summary>
        public void SetHeroes(List<VoUserHero> heroDatas)
        {
            for (int i = 0; i < heroDatas.Count; i++)
            {
                heroes[i].gameObject.SetActive(true);
                heroes[i].SetData(heroDatas[i]);
            }
        }

        public void SetUserInfo(VoUserProfile profile, float progress)
        {
            this.userName.text = profile.name;
            // Unlike the reward panel avatar, this one is loaded synchronously from Resources.
            this.avatar.sprite = Resources.Load<Sprite>(Res.Items(profile.AvatarIcon()));
            this.level.text = "lv " + profile.level;
            expProgressBar.SetValue(progress, 0f);
        }

        protected override void Awake()
        {
            base.Awake();
            this.selfRewardPnl.gameObject.SetActive(false);
            this.friendRewardPnl.gameObject.SetActive(false);
            for (int i = 0; i < this.heroes.Length;i++)
            {
                this.heroes[i].gameObject.SetActive(false);
            }
            stages[0].SetActive(true);
            stages[1].SetActive(false);
        }

    }
}
