/*
 * Animates and fills the arena victory screen in two stages; NextStage swaps the first for the
 * second. Star pop-ins and streak point moves are DOTween tweens staggered by a 0.4 second step,
 * and the streak bar fills through a coroutine. Each setter writes into serialized child widgets,
 * so the arrays must hold at least as many entries as the counts passed in.
 */
using System.Collections;
using System.Collections.Generic;
using Beast.BattleResult;
using Beast.Common;
using Beast.Data;
using Beast.MVC;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Beast.Sattlement {
    /// <summary>
    /// 结算界面 竞技场胜利界面视图
    /// </summary>
    public class SattlementWinArenaView : View {
        [SerializeField] GameObject[] stars;
        [SerializeField] GameObject[] starPoints;
        [SerializeField] ProgressBar scoreProgressBar;
        [SerializeField] GameObject[] stages;
        [SerializeField] UserSummary selfSummary;
        [SerializeField] UserSummary opponentSummary;
        [SerializeField] BattleResultHeroSummary[] heroes;
        [SerializeField] UserRewardPnl selfRewardPnl;
        [SerializeField] UserRewardPnl friendRewardPnl;
        [SerializeField] Text winStreak;
        [SerializeField] GradeView selfGradeView;
        [SerializeField] GradeView opponentGradeView;

        public Button continueBtn;
        public Button backBtn;
        public Button shareBtn;

        /// <summary>
        /// Stagger step in seconds, shared by the star, point and progress animations.
        /// </summary>
        private float delay = 0.4f;

        protected override void Awake() {
            base.Awake();
            // Reward panels and hero slots start hidden and appear only when their setters run;
            // the screen starts on stage 0.
            selfRewardPnl.gameObject.SetActive(false);
            friendRewardPnl.gameObject.SetActive(false);
            for(int i = 0; i < heroes.Length; i++) {
                heroes[i].gameObject.SetActive(false);
            }
            stages[0].SetActive(true);
            stages[1].SetActive(false);
        }

        public void NextStage() {
            stages[0].SetActive(false);
            stages[1].SetActive(true);
        }

        public void SetStars(int count) {
            // With offset 1 the first star also waits one step: star i starts at 0.4 * (i + 1)
            // seconds, so three stars start at 0.4, 0.8 and 1.2.
            int offset = 1;
            for (int i = 0; i < count; i++) {
                var star = stars[i];
                // Each star starts at double size and bounces down to scale 1 over 0.5 s; it is
                // activated when its tween starts, not before.
                star.transform.localScale = new Vector3(2, 2, 1);
                star.transform.DOScale(1f, 0.5f).SetEase(Ease.OutBounce).OnStart(() => {
                    star.SetActive(true);
                }).SetDelay(delay * (i + offset));
            }
        }

        public void SetUserRewardInfo(string name, string avatarRes, List<ShowItemData> rewardDatas) {
            selfRewardPnl.gameObject.SetActive(true);
            selfRewardPnl.userName.text = name;
            selfRewardPnl.userAvatar.sprite = Resources.Load<Sprite>(Res.Items(avatarRes));
            selfRewardPnl.rewardDatas = rewardDatas;
        }

        public void SetFriendRewardInfo(string name, string photoUrl, List<ShowItemData> rewardDatas) {
            friendRewardPnl.gameObject.SetActive(true);
            friendRewardPnl.userName.text = name;
            friendRewardPnl.rewardDatas = rewardDatas;
            var img = friendRewardPnl.userAvatar;
            // The friend avatar downloads asynchronously from the URL. The sprite is cut from the
            // texture using the avatar image's rect, with a centered pivot.
            ObservableWWW.GetWWW(photoUrl).Subscribe(x => {
                img.sprite = Sprite.Create(x.texture, friendRewardPnl.userAvatar.rectTransform.rect, new Vector2(.5f, .5f));
            });
        }

        public void SetSelfGradeInfo(string oldRes, int oldScore, int oldTotalScore,
            bool gradeChanged = false, string newRes = null, int newScore = 0, int newTotalScore = 0) {
            // The old badge is requested first. When gradeChanged is set, the new badge is
            // requested next and the badge image's first child, the upgrade mark, is shown.
            selfGradeView.gradeImage.LoadAsnyc(Res.Items(oldRes));
            if (gradeChanged) {
                var upgradeMark = selfGradeView.gradeImage.transform.GetChild(0);
                selfGradeView.gradeImage.LoadAsnyc(Res.Items(newRes));
                upgradeMark.gameObject.SetActive(true);
            }

            // The bar shows the old score as a fraction of the old total, while the text shows the
            // new score over the new total. For example, 300 of 500 fills the bar to 0.6.
            selfGradeView.gradeProgress.SetValue((float)oldScore / oldTotalScore);
            selfGradeView.gradeText.text = newScore + "/" + newTotalScore;
        }

        public void SetOpponentGradeInfo(int gradeIdx, string res, int curScore, int left = 0, int right = 1) {
            opponentGradeView.gradeImage.LoadAsnyc(Res.Items(res));
            // Bar and text both use curScore against right; 450 and 1000 give a fill of 0.45 and
            // the text 450/1000.
            opponentGradeView.gradeProgress.SetValue((float)curScore / right);
            opponentGradeView.gradeText.text = curScore + "/" + right;
        }

        public void SetSelfSummery(VoUserProfile profile) {
            selfSummary.SetData(profile);
        }

        public void SetOpponentSummery(VoUserProfile profile) {
            opponentSummary.SetData(profile);
        }

        public void SetWinStreak(int value) {
            // The text shows the raw streak; only the animation is limited to 0 through 5.
            winStreak.text = value.ToString();

            value = Mathf.Clamp(value, 0, 5);
            int max = 5;


            // 跳动回来的特效
            for (int i = 0; i < value; i++) {
                // Point i flies to star i's local position, starting at delay * (i + 1), and hides
                // when it arrives.
                GameObject point = starPoints[i];
                var val = stars[i].transform.localPosition;
                point.transform.DOLocalMove(val, delay).OnComplete(() => {
                    point.SetActive(false);
                }).SetDelay(delay * (i + 1));
            }
            // 进度条前进的特效
            var progress = 1f * value / max;
            var progressSpeed = (delay * value) / 100;
            StartCoroutine(SetProgress(progressSpeed, progress));
        }

        IEnumerator SetProgress(float speed, float value) {
            scoreProgressBar.SetValue(0);
            // The step count is target / step, so 0.6 / 0.012 gives 50 steps. Each step sets the
            // bar to speed * i and waits speed seconds, and the final SetValue lands exactly on
            // the target.
            int count = Mathf.RoundToInt(value / speed);
            for (int i = 0; i < count; i++) {
                scoreProgressBar.SetValue(speed * i);
                yield return new WaitForSeconds(speed);
            }
            scoreProgressBar.SetValue(value);
        }

        public void SetHeroes(List<VoUserHero> heroDatas) {
            // One hero slot is enabled per entry, so heroes must have at least heroDatas.Count
            // slots.
            for(int i = 0; i < heroDatas.Count; i++) {
                heroes[i].gameObject.SetActive(true);
                heroes[i].SetData(heroDatas[i]);
            }
        }
    }
}
