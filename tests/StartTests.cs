using UnityEngine;
using Xunit;

namespace Beast.Tests
{
    [Collection("Engine")]
    public class StartTests
    {
        const string TopBar = "Root/Canvas/HomeCommonView/";

        [Fact]
        public void BootReachesTheLoginScene()
        {
            using (var game = new Game())
                game.Until(() => game.Find("Root/Canvas/LoginView") != null, what: "the login view");
        }

        [Fact]
        public void FirstStartLogsInAsGuestAndStartsTheTutorialBattle()
        {
            using (var game = new Game(tutorialDone: false))
            {
                game.Until(() => game.Find("Root/Canvas/BattleRoot/TutorialBattleView") != null, what: "the tutorial battle");
                Assert.False(string.IsNullOrEmpty(PlayerPrefs.GetString("token")));
                Assert.Equal(1, PlayerPrefs.GetInt("tutorialRecord"));
            }
        }

        [Fact]
        public void ThePeriodicSyncRunsAfterAFirstStart()
        {
            using (var game = new Game(tutorialDone: false))
            {
                game.Until(() => game.Find("Root/Canvas/BattleRoot/TutorialBattleView") != null, what: "the tutorial battle");
                game.Me().ByItem("properties", 1)["amount"] = 3;
                game.Me().O("profile")["heartUpdatedAt"] = BeastServer.GameServer.Now(-5000);
                game.Wait(601);
                game.Until(() => game.Me().Amount(1) == 5, Game.Net, "the hearts of the 600 s sync");
            }
        }

        [Fact]
        public void PlayInTheLoginViewReachesHome()
        {
            using (var game = new Game())
            {
                game.Click("Root/Canvas/LoginView/playBtn");
                game.Until(() => game.Find(TopBar + "coinNum") != null, what: "home");
                Assert.False(string.IsNullOrEmpty(PlayerPrefs.GetString("token")));
            }
        }

        [Fact]
        public void AFailedConnectionRaisesTheNetworkFailureNotification()
        {
            using (var game = new Game())
            {
                game.Server.Stop();
                game.Click("Root/Canvas/LoginView/playBtn");
                game.Until(() => game.Find("Root/Canvas/GlobalNotificationPopup") != null, what: "the notification");
            }
        }
    }
}
