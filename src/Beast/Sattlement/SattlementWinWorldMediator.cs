/*
 * Fills the win screen for a world battle from the battle result, battle and user models, and
 * turns the view's three button clicks into actions. OnRegister wires the buttons and pushes
 * stars, time left, experience progress, heroes and rewards into the view. OnRemove detaches the
 * same three handlers. Back leaves the battle and loads the Home scene, share dispatches a share
 * event, and continue only advances the view to its next stage.
 */
using Beast.BattleResult;
using Beast.Common;
using Beast.Data;
using Beast.MVC;
using UnityEngine;

namespace Beast.Sattlement
{
    public class SattlementWinWorldMediator : Mediator
    {
        [Inject]
        public SattlementWinWorldView view { get; set; }

        [Inject]
        public BattleResultModel battleResultModel { get; set; }

        [Inject]
        public GlobalModel globalModel { get; set; }

        [Inject]
        public BattleModel battleModel { get; set; }

        [Inject]
        public UserModel userModel { get; set; }

        public SattlementWinWorldMediator()
        {
        }

        /// <summary>
        /// Returns the progress before the battle as a fraction of the current progress, so the bar
        /// shows where the player stood before this battle's account experience was added. The
        /// earlier state is rebuilt by subtracting the reward from the current exp at the same
        /// level. For example, a current progress of 0.8 and a rebuilt progress of 0.4 give 0.5.
        /// </summary>
        public float GetExpProgress()
        {
            float fullexp = userModel.profile.GetProgress();

            VoUserProfile lastprofile = new VoUserProfile();
            lastprofile.exp = userModel.profile.exp - battleResultModel.BattleReward.accountExp;
            lastprofile.level = userModel.profile.level;
            var lastexp = lastprofile.GetProgress();
            // The name and avatar copies come after the progress is read and do not change the
            // result.
            lastprofile.name = userModel.profile.name;
            lastprofile.avatar = userModel.profile.avatar;
            return lastexp / fullexp;
        }

        public override void OnRegister()
        {
            view.backBtn.onClick.AddListener(OnBack);
            view.shareBtn.onClick.AddListener(OnFacebookShare);
            view.continueBtn.onClick.AddListener(OnContinue);
            var reward = this.battleResultModel.BattleReward;

            this.view.SetStars(reward.star);
            this.view.SetWinStreak(reward.star);
            this.view.SetTimeLeft(battleModel.timeLeft);
            this.view.SetUserInfo(userModel.profile, this.GetExpProgress());
            this.view.SetHeroes(battleResultModel.WorldBattleHeroes());
            this.view.SetUserRewardInfo(userModel.profile.name, userModel.profile.AvatarIcon(), reward.awards.ItemsToRewards());
            // The friend panel stays hidden unless there is at least one friend award.
            if (reward.friendAwards != null && reward.friendAwards.Count > 0)
            {
                this.view.SetFriendRewardInfo("??", "??", reward.friendAwards.ItemsToRewards());
            }
        }

        public override void OnRemove()
        {
            view.backBtn.onClick.RemoveListener(OnBack);
            view.shareBtn.onClick.RemoveListener(OnFacebookShare);
            view.continueBtn.onClick.RemoveListener(OnContinue);
        }

        void OnContinue()
        {
            view.NextStage();
        }

        void OnBack()
        {
            battleModel.Leave();
            dispatcher.Dispatch(Common.GlobalEvent.LoadScene, "Home");
        }

        void OnFacebookShare()
        {
            Debug.Log("fb share");
            dispatcher.Dispatch(GlobalEvent.FacebookShareCmd);
        }
    }
}
