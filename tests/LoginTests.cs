using System.Collections.Specialized;
using UnityEngine;
using Xunit;

namespace Beast.Tests
{
    [Collection("Engine")]
    public class LoginTests
    {
        const string Login = "Root/Canvas/LoginView/", Home = "Root/Canvas/HomeCommonView/", Profile = "Root/Canvas/UserProfilePopup/";
        const string FacebookId = "100000000000001";

        static void UntilHome(Game game) { game.Until(() => game.Find(Home + "coinNum") != null, what: "home"); }

        static void UntilLogin(Game game) { game.Until(() => game.Find(Login + "playBtn") != null, what: "the login view"); }

        static void FacebookLogin(Game game)
        {
            game.Click(Login + "facebookBtn");
            UntilHome(game);
        }

        static void OpenProfile(Game game)
        {
            game.Click(Home + "profileBtn");
            game.Until(() => game.Find(Profile + "closeBtn") != null, what: "the profile popup");
        }

        [Fact]
        public void FacebookLoginKeepsTheFacebookUserInsteadOfTheToken()
        {
            using (var game = new Game())
            {
                FacebookLogin(game);
                Assert.Contains(FacebookId, PlayerPrefs.GetString("user3rd"));
                Assert.False(PlayerPrefs.HasKey("token"));
            }
        }

        [Fact]
        public void TheNextStartLogsInWithFacebookSilently()
        {
            using (var game = new Game())
            {
                FacebookLogin(game);
                game.Restart();
                UntilHome(game);
            }
        }

        /// <summary>The account that the server logs a Facebook user into, as another device would.</summary>
        static string TokenOf(Game game, string facebookId)
        {
            string token;
            game.Server.Handle("01001", new NameValueCollection { { "udid", "other-device" }, { "facebook_id", facebookId } }, null, out token);
            return token;
        }

        /// <summary>Another device has bound the Facebook user to an account; this device plays as a guest.</summary>
        static Game BoundElsewhere()
        {
            var game = new Game();
            string token;
            game.Server.Handle("01001", new NameValueCollection { { "udid", "other-device" }, { "facebook_id", FacebookId }, { "name", "Other" } }, null, out token);
            game.Click(Login + "playBtn");
            UntilHome(game);
            game.Restart();
            game.Click(Login + "facebookBtn");
            game.Until(() => game.Find("Root/Canvas/RebindView/rebindBtn") != null, what: "the rebind choice");
            return game;
        }

        [Fact]
        public void RebindMovesTheFacebookUserToThisAccount()
        {
            using (var game = BoundElsewhere())
            {
                Assert.Equal("Other", game.Text("Root/Canvas/RebindView/oldAccount/nameTxt"));
                var guest = game.Text("Root/Canvas/RebindView/newAccount/nameTxt");
                game.Click("Root/Canvas/RebindView/rebindBtn");
                UntilHome(game);
                Assert.Equal(guest, game.Text(Home + "userName"));
            }
        }

        [Fact]
        public void BindLogsIntoTheOtherAccount()
        {
            using (var game = BoundElsewhere())
            {
                game.Click("Root/Canvas/RebindView/bindBtn");
                UntilHome(game);
                Assert.Equal("Other", game.Text(Home + "userName"));
            }
        }

        [Fact]
        public void TheAnnouncementLoadsItsPageAndClosesWhenThePageSaysClose()
        {
            using (var game = new Game())
            {
                game.Click(Login + "noticeBtn");
                game.Until(() => game.Find("WebViewObject") != null, what: "the web view");
                Assert.StartsWith("https://", game.Find("WebViewObject").GetComponent<WebViewObject>().Url);
                game.Click("WebViewObject");
                game.Until(() => game.Find("WebViewObject") == null && game.Find("Root/Canvas/AnnounceView") == null, what: "the announcement to close");
            }
        }

        [Fact]
        public void FacebookLoginFromTheProfileBindsTheGuestAccount()
        {
            using (var game = new Game())
            {
                game.Click(Login + "playBtn");
                UntilHome(game);
                var guest = PlayerPrefs.GetString("token");
                OpenProfile(game);
                game.Click(Profile + "login/connectBtn");
                UntilLogin(game);
                UntilHome(game);
                Assert.Contains(FacebookId, PlayerPrefs.GetString("user3rd"));
                Assert.Equal(guest, TokenOf(game, FacebookId));
            }
        }

        [Fact]
        public void LogoutForgetsTheFacebookUserAndTheTokenAndShowsLogin()
        {
            using (var game = new Game())
            {
                FacebookLogin(game);
                OpenProfile(game);
                game.Click(Profile + "logout/logoutBtn");
                UntilLogin(game);
                Assert.True(string.IsNullOrEmpty(PlayerPrefs.GetString("user3rd")));
                Assert.False(PlayerPrefs.HasKey("token"));
                Assert.False(Facebook.Unity.FB.IsLoggedIn);
            }
        }

        /// <summary>Wins an arena battle and taps share on the result screen.</summary>
        static void Share(Game game)
        {
            SattlementTests.StartArenaBattle(game);
            SattlementTests.EndBattle(game, 1);
            SattlementTests.Tap(game, "Root/Canvas/SattlementView/SattlementWinArenaView(Clone)/shareBtn");
        }

        [Fact]
        public void SharingWhenNotSignedInSignsInFirst()
        {
            using (var game = new Game())
            {
                game.Click(Login + "playBtn");
                UntilHome(game);
                Share(game);
                UntilLogin(game);
                UntilHome(game);
                Assert.Contains(FacebookId, PlayerPrefs.GetString("user3rd"));
            }
        }

        [Fact]
        public void SharingWhenSignedInAsksToPublishThenSharesTheScreenshot()
        {
            using (var game = new Game())
            {
                FacebookLogin(game);
                const string loading = "GlobalBootstrap/GlobalCanvas/LoadingView";
                Share(game);
                game.Until(() => game.Find(loading) != null, what: "the screenshot upload");
                game.Until(() => game.Find(loading) == null, what: "the upload's answer");
            }
        }
    }
}
