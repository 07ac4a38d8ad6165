/*
 * Fills the arena victory screen from the battle reward, both player profiles, the battle heroes
 * and the rank table, and wires its three buttons. The number of stars earned is also stored on
 * GlobalModel. The player's own grade compares the rank and score stored on GlobalModel with the
 * current arena data. The opponent's grade is read from the defender arena in the reward.
 */
using Beast.BattleResult;
using Beast.Common;
using Beast.MVC;
using Beast.Utils;

namespace Beast.Sattlement
{
    public class SattlementWinArenaMediator : Mediator
    {
        [Inject]
        public SattlementWinArenaView view { get; set; }

        [Inject]
        public BattleResult.BattleResultModel battleResultModel { get; set; }

        [Inject]
        public BattleModel battleModel { get; set; }

        [Inject]
        public GlobalModel globalModel { get; set; }

        [Inject]
        public UserModel userModel { get; set; }

        public override void OnRegister()
        {
            view.backBtn.onClick.AddListener(OnBack);
            view.shareBtn.onClick.AddListener(OnFacebookShare);
            view.continueBtn.onClick.AddListener(OnContinue);

            var reward = battleResultModel.BattleReward;

            view.SetStars(reward.star);
            view.SetWinStreak(reward.winningStreak);
            view.SetSelfSummery(userModel.profile);
            view.SetOpponentSummery(globalModel.oppentProfile);

            view.SetHeroes(battleResultModel.ArenaBattleHeroes());

            view.SetUserRewardInfo(userModel.profile.name, userModel.profile.AvatarIcon(), reward.awards.ItemsToRewards());

            globalModel.ArenaGotStar = battleResultModel.BattleReward.star;

            SetSelfGradeInfo();
            SetOppentGradeInfo();
        }

        void SetSelfGradeInfo()
        {
            var arena = userModel.arena;
            // Math.Max turns rank 0 into rank 1, so a player with no rank yet reads the first
            // TbRankdata row.
            var rd = CfgService._sheets.TbRankdata.Find(x => x.id == System.Math.Max(arena.rank, 1));
            // if rank changed
            if (arena.rank > globalModel.ArenaRank)
            {
                var lastRd = CfgService._sheets.TbRankdata.Find(x => x.id == System.Math.Max(globalModel.ArenaRank, 1));
                view.SetSelfGradeInfo(lastRd.pictureNumber, globalModel.ArenaScore, lastRd.end, true,
                    rd.pictureNumber, arena.score, rd.end);
            }
            else
            {
                view.SetSelfGradeInfo(rd.pictureNumber, globalModel.ArenaScore, rd.end, false,
                    rd.pictureNumber, arena.score, rd.end);
            }
        }

        void SetOppentGradeInfo()
        {
            var oppentArena = battleResultModel.BattleReward.defenderArena;
            // An opponent with rank 0 is shown as rank 1.
            if (oppentArena.rank == 0)
                oppentArena.rank = 1;
            var oppentRd = CfgService._sheets.TbRankdata.Find(x => x.id == oppentArena.rank);
            var nextRd = CfgService._sheets.TbRankdata.Find(x => x.id == oppentArena.rank + 1);
            // At the highest rank there is no next row, so the range passed is 0 to 1 instead of
            // the row's start and end.
            if (nextRd != null)
                view.SetOpponentGradeInfo(oppentArena.ranking, oppentRd.pictureNumber, oppentArena.score, oppentRd.start, oppentRd.end);
            else
                view.SetOpponentGradeInfo(oppentArena.ranking, oppentRd.pictureNumber, oppentArena.score, 0, 1);
        }

        public override void OnRemove()
        {
            view.backBtn.onClick.RemoveListener(OnBack);
            view.shareBtn.onClick.RemoveListener(OnFacebookShare);
            view.continueBtn.onClick.RemoveListener(OnContinue);
        }

        void OnContinue()
        {
            // Continue only switches the screen to its second stage.
            view.NextStage();
        }

        void OnBack()
        {
            battleModel.Leave();
            dispatcher.Dispatch(GlobalEvent.LoadScene, "Home");
        }

        void OnFacebookShare()
        {
            dispatcher.Dispatch(GlobalEvent.FacebookShareCmd);
        }
    }
}
