using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Beast.Audio;
using Beast.Common;
using Beast.Home;
using BeastServer;
using LitJson;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Beast.Tests.Game;

namespace Beast.Tests
{
    // The Home shell's jobs as the player does them from the home screen, and the rules they rest on.
    [Collection("Engine")]
    public class HomeTests
    {
        const string Bar = "Root/Canvas/HomeCommonView/", Pages = Bar + "SubPageView/", Profile = "Root/Canvas/UserProfilePopup/";
        const string Note = "Root/Canvas/GlobalNotificationPopup";

        static Game Home() { return new Game().PlayToHome(); }

        static IEventDispatcher Global { get { return ((MVCSContext)Context.firstContext).dispatcher; } }
        static bool Active(Game game, string path) { return game.Find(path) != null; }

        [Fact]
        public void HomeLaunchLaysThePendingTutorialOverTheHome()
        {
            using (var game = Home())
            {
                Assert.Null(game.Find("Root/TutorialWorldView(Clone)"));
                var tutorials = Get<CfgService>().sheets.TbTutorial;
                tutorials.Add(new Beast.Data.XlsTutorial { id = 1, kid = 9, part = "world" });
                try
                {
                    game.LogInAgain();
                    game.Until(() => Active(game, "Root/TutorialWorldView(Clone)"), Net, "the world tutorial");
                }
                finally { tutorials.Clear(); }
            }
        }

        [Fact]
        public void EachBottomTabShowsItsPage()
        {
            using (var game = Home())
            {
                var pages = new[] { "HeroView", "ArenaView", "IncubatorView", "WorldView", "FragmentView" };
                foreach (var i in new[] { 0, 1, 3, 4, 2 })
                {
                    game.Tap(Bar + "items" + i);
                    game.Until(() => Active(game, Pages + pages[i]), Net, pages[i]);
                    Assert.Equal(i, Get<GlobalModel>().NavId);
                    Assert.All(pages.Where(p => p != pages[i]), p => Assert.False(Active(game, Pages + p)));
                }
            }
        }

        [Fact]
        public void SwipingMovesToTheNeighbourPage()
        {
            using (var game = Home())
            {
                Host.Program.Drag(game.Find(Bar + "tv"), -100);
                game.Until(() => Active(game, Pages + "WorldView"), Net, "the world page");
                Host.Program.Drag(game.Find(Bar + "tv"), 100);
                game.Until(() => Active(game, Pages + "IncubatorView"), Net, "the home page");
                Assert.True(game.Find(Bar + "items2").GetComponent<Toggle>().isOn);
            }
        }

        [Fact]
        public void AJumpEventSwitchesTheTab()
        {
            using (var game = Home())
            {
                Global.Dispatch(GlobalEvent.JumpToArena);
                game.Until(() => Active(game, Pages + "ArenaView"), Net, "the arena page");
                Global.Dispatch(GlobalEvent.JumpToWorld);
                game.Until(() => Active(game, Pages + "WorldView"), Net, "the world page");
                Assert.True(game.Find(Bar + "items3").GetComponent<Toggle>().isOn);
            }
        }

        [Fact]
        public void TopBarShowsTheProfileAndCountsDownToTheNextHeart()
        {
            using (var game = Home())
            {
                Assert.Equal("Lv 1", game.Text(Bar + "level"));
                Assert.Equal("Full", game.Text(Bar + "heartCd"));
                var me = game.Me();
                me.ByItem("properties", 1)["amount"] = 3;
                me.ByItem("properties", 2)["amount"] = 2500000;
                me.O("profile")["heartUpdatedAt"] = GameServer.Now(2);
                game.LogInAgain();
                game.Until(() => game.Text(Bar + "heartNum") == "3", Net, "3 hearts");
                Assert.Equal("2500k", game.Text(Bar + "gemNum"));
                Assert.Matches("^00:0[0-2]$", game.Text(Bar + "heartCd"));
                game.Until(() => game.Text(Bar + "heartNum") == "4", Net, "the heart that came back");
            }
        }

        [Fact]
        public void TheLegacyTopBarsHomeToggleLeadsHome()
        {
            using (var game = Home())
            {
                Global.Dispatch(GlobalEvent.LoadScene, "World");
                game.Tap("Root/Canvas/StaticView/homeTg");
                game.Until(() => Active(game, Pages + "IncubatorView"), Net, "home again");
            }
        }

        [Fact]
        public void HeaderButtonsOpenTheirPopupsAndClearTheirHints()
        {
            using (var game = Home())
            {
                Assert.True(Active(game, Bar + "hasNewMail"));
                Assert.Equal("2", game.Text(Bar + "numTxt"));
                foreach (var b in new[] { "heartBtn:HeartShopView", "gemBtn:GemShopView", "profileBtn:UserProfilePopup", "fbBtn:FriendView", "mailBtn:InboxView" })
                {
                    var p = b.Split(':');
                    game.Tap(Bar + p[0]);
                    game.Until(() => Active(game, "Root/Canvas/" + p[1]), Net, p[1]);
                }
                Beast.Managers.PopupManager.Instance.Hide("UI/InboxView");
                game.Until(() => !Active(game, "Root/Canvas/InboxView"), Net, "the inbox hidden by its path");
                var mail = game.Me().L("hintList").First(x => (int)x["hintId"] == 1);
                game.Until(() => (int)mail["amount"] == 0, Net, "the mail hint cleared");
                game.Until(() => !Active(game, Bar + "hasNewMail"), Net, "the mail badge off");
                Assert.Equal("2", game.Text(Bar + "mailNum"));
            }
        }

        [Fact]
        public void TheShowcaseShowsOwnedHeroes()
        {
            using (var game = Home())
            {
                game.Until(() => Active(game, "Root/Canvas/HomeView/heroContainer/hero1/ani"), Net, "two heroes");
                var view = game.Find("Root/Canvas/HomeView").GetComponent<HomeView>();
                view.SetHeroes(Get<UserModel>().heroes.ConvertAll(x => x.itemId));
                game.Wait(0.1f);
                view.Show();
                Assert.Equal(Get<UserModel>().heroes.Count, game.Find("Root/Canvas/HomeView/heroContainer").transform.childCount);
            }
        }

        [Fact]
        public void TheHeroPageFiltersByStarAndOpensTheDetail()
        {
            using (var game = Home())
            {
                game.Tap(Bar + "items0");
                game.Tap(Pages + "HeroView/selectBtns2");
                Assert.Equal("2 stars", game.Text(Pages + "HeroView/selectTxt"));
                Assert.Null(game.Find(Pages + "HeroView/heroListView/content/HeroItem(Clone)"));
                game.Tap(Pages + "HeroView/selectBtns1");
                game.Tap(Pages + "HeroView/heroListView/content/HeroItem(Clone)");
                game.Until(() => game.Text("Root/Canvas/HeroDetailView/nameTxt") == "Ember", Net, "the hero detail");
            }
        }

        [Fact]
        public void TheShardPageOpensTheShardDetail()
        {
            using (var game = Home())
            {
                game.Tap(Bar + "items4");
                game.Tap(Pages + "FragmentView/fragmentListView/content/FragmentItem(Clone)");
                game.Until(() => game.Text("Root/Canvas/ShardDetailView/composeGO/numTxt") == "x5/10", Net, "the shard detail");
            }
        }

        [Fact]
        public void TheBagShowsEquipmentAndMaterialDetails()
        {
            using (var game = Home())
            {
                game.Tap(Pages + "IncubatorView/packageBtn");
                game.Tap("Root/Canvas/PackageView/equipmentListView/content/EquipmentItem(Clone)");
                game.Until(() => game.Text("Root/Canvas/EquipmentDetailView/nameTxt") == "Hammer", Net, "the equipment detail");
                game.Tap("Root/Canvas/PackageView/materialListView/content/MaterialItem(Clone)");
                game.Until(() => game.Text("Root/Canvas/MaterialDetailView/nameTxt") == "Iron Ore", Net, "the material detail");
            }
        }

        [Fact]
        public void ANewNameReachesTheServerAndTheTopBar()
        {
            using (var game = Home())
            {
                game.Tap(Bar + "profileBtn");
                game.Tap(Profile + "changeNameBtn");
                game.Until(() => Active(game, "Root/Canvas/ChangeNameView/nameInputField"));
                game.Wait(0.1f);
                Host.Program.Run("type Root/Canvas/ChangeNameView/nameInputField Bob", TextWriter.Null);
                game.Tap("Root/Canvas/ChangeNameView/OkBtn");
                game.Until(() => game.Text(Bar + "userName") == "Bob", Net, "the new name");
                Assert.Equal("Bob", game.Text(Profile + "nameTxt"));
                Assert.Equal("Bob", (string)game.Me().O("profile")["name"]);
            }
        }

        [Fact]
        public void TheDescriptionIsKeptByTheServer()
        {
            using (var game = Home())
            {
                game.Tap(Bar + "profileBtn");
                game.Until(() => Active(game, Profile + "descriptionInputField"));
                game.Wait(0.1f);
                Host.Program.Run("type " + Profile + "descriptionInputField Hello there", TextWriter.Null);
                game.Until(() => (string)game.Me().O("profile")["description"] == "Hello there", Net, "the description");
            }
        }

        [Fact]
        public void AnOwnedAvatarAndAFlagAreChosen()
        {
            using (var game = Home())
            {
                game.Tap(Bar + "profileBtn");
                game.Tap(Profile + "changeAvatarBtn");
                game.Tap("Root/Canvas/ItemsView/pn/content/Container1/1/Select");
                game.Tap("Root/Canvas/ItemsView/okBtn");
                game.Until(() => Get<UserModel>().profile.avatar == 30002, Net, "the new avatar");
                game.Tap(Profile + "changeFlagBtn");
                game.Tap("Root/Canvas/FlagsView/pn/content/Container1/1/Select");
                game.Tap("Root/Canvas/FlagsView/okBtn");
                game.Until(() => Get<UserModel>().profile.flag == 40002, Net, "the new flag");
                Assert.Equal(40002, (int)game.Me().O("profile")["flag"]);
            }
        }

        [Fact]
        public void MusicSwitchedOffInTheSettingsKeepsHomeSilent()
        {
            using (var game = new Game())
            {
                game.Tap("Root/Canvas/LoginView/settingBtn");
                game.Tap("Root/Canvas/SettingView/musicSB");
                Assert.Equal(0, PlayerPrefs.GetInt("Beast.Audio.BgmPlayer.IsEnabled"));
                Assert.Equal(1, PlayerPrefs.GetInt("Beast.Audio.SfxPlayer.IsEnabled", 1));
                game.PlayToHome();
                Assert.All(AudioManager.Instance.Bgm.GetComponents<AudioSource>(), s => Assert.False(s.isPlaying));
            }
        }

        [Fact]
        public void TheSwitchesShowWhatWasSavedAfterARestart()
        {
            using (var game = new Game())
            {
                game.Tap("Root/Canvas/LoginView/settingBtn");
                game.Tap("Root/Canvas/SettingView/musicSB");
                game.Tap("Root/Canvas/SettingView/soundSB");
                game.Restart();
                game.Tap("Root/Canvas/LoginView/settingBtn");
                game.Wait(0.5f);
                Assert.Null(game.Find("Root/Canvas/SettingView/musicSB/switchOn"));
                Assert.Null(game.Find("Root/Canvas/SettingView/soundSB/switchOn"));
                game.Tap("Root/Canvas/SettingView/musicSB");
                Assert.Equal(1, PlayerPrefs.GetInt("Beast.Audio.BgmPlayer.IsEnabled"));
            }
        }

        [Fact]
        public void HomePlaysItsMusicAndButtonsClick()
        {
            using (var game = Home())
            {
                var audio = AudioManager.Instance;
                Assert.Equal(4, audio.Sfx.Capacity);
                Assert.Contains(audio.GetComponents<AudioSource>(), s => s.isPlaying && s.loop && s.clip.name == "Audios/HomeBgm");
                game.Tap(Bar + "profileBtn");
                Assert.Contains(audio.GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name == "Audios/ButtonClick");
                audio.Sfx.Play("Audios/ButtonClick", true);
                audio.Sfx.Volume = 0.5f;
                Assert.Contains(audio.GetComponents<AudioSource>(), s => s.isPlaying && s.loop && s.volume == 0.5f && s.clip.name == "Audios/ButtonClick");
                audio.Sfx.Stop("Audios/ButtonClick");
                Assert.DoesNotContain(audio.GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name == "Audios/ButtonClick");
                audio.Sfx.Play("Audios/ButtonClick", true);
                Get<GlobalModel>().SeSwitch(false);
                Assert.DoesNotContain(audio.GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name == "Audios/ButtonClick");
                audio.Bgm.Volume = 0.3f;
                game.Restart();
                game.PlayToHome();
                Assert.Contains(AudioManager.Instance.GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name == "Audios/HomeBgm" && s.volume == 0.3f);
            }
        }

        [Fact]
        public void AnUnchangedNameRaisesTheNotification()
        {
            using (var game = Home())
            {
                game.Tap(Bar + "profileBtn");
                game.Tap(Profile + "changeNameBtn");
                game.Tap("Root/Canvas/ChangeNameView/OkBtn");
                game.Until(() => game.Text(Note + "/txtContent") == "Please input a valid name.", Net, "the notification");
            }
        }

        [Fact]
        public void OffLineReturnsToLogin()
        {
            using (var game = Home())
            {
                Global.Dispatch(GlobalEvent.OffLine);
                game.Until(() => Active(game, "Root/Canvas/LoginView"), Net, "the login view");
                Assert.False(Get<HttpService>().isOpen);
            }
        }

        [Fact]
        public void TheRewardPopupPagesThroughTheRewards()
        {
            using (var game = Home())
            {
                Get<GlobalModel>().rewards = Enumerable.Range(1, 4).Select(i => new Beast.Data.VoUserItem { itemId = 3, amount = i }).ToList();
                Global.Dispatch(GlobalEvent.UIPopup, "UI/RewardView");
                game.Until(() => game.Text("Root/Canvas/RewardView/rewardItems2/amount") == "x3", Net, "the first page");
                game.Tap("Root/Canvas/RewardView/confirmBtn");
                game.Until(() => game.Text("Root/Canvas/RewardView/rewardItems0/amount") == "x4", Net, "the second page");
                game.Tap("Root/Canvas/RewardView/confirmBtn");
                game.Until(() => !Active(game, "Root/Canvas/RewardView"), Net, "the popup closed");
            }
        }

        [Fact]
        public void AnalyticsEventsReachTheFirebaseService()
        {
            using (var game = Home())
            {
                var log = new StringWriter();
                var was = Console.Out;
                Console.SetOut(log);
                try { Global.Dispatch(GlobalEvent.Firebase, new DataFirebase { type = "level", name = "level_1", amount = 3 }); }
                finally { Console.SetOut(was); }
                Assert.Contains("Firebase analytics: event level_1", log.ToString());
            }
        }

        [Fact]
        public void ALockedRequestShowsTheBusyOverlayAfterHalfASecond()
        {
            using (var game = Home())
            {
                game.Server.Stop();
                var mute = new TcpListener(IPAddress.Loopback, game.Server.Port);
                mute.Start();
                try
                {
                    Get<UserModel>().ChangeName("Slow");
                    game.Wait(0.2f);
                    Assert.True(game.Find("GlobalBootstrap/GlobalCanvas/LoadingView") != null);
                    Assert.Null(game.Find("GlobalBootstrap/GlobalCanvas/LoadingView/content"));
                    game.Until(() => Active(game, "GlobalBootstrap/GlobalCanvas/LoadingView/content"), Net, "the spinner");
                }
                finally { mute.Stop(); }
            }
        }

        [Fact]
        public void ANetworkFailureOffersARetryThatResends()
        {
            using (var game = Home())
            {
                var port = game.Server.Port;
                game.Server.Stop();
                Get<UserModel>().ChangeName("Again");
                game.Until(() => game.Text(Note + "/txtContent") == "Network connection failed.", Net, "the failure");
                var server = GameServer.Start(port);
                try
                {
                    var session = false; // a guest login on the new server gives the client a session
                    Get<HttpService>().Post("01001", new WWWForm().Add("udid", "x"), true).Success(() => session = true);
                    game.Until(() => session, Net, "the new session");
                    game.Tap(Note + "/btnYes");
                    game.Until(() => game.Text(Bar + "userName") == "Again", Net, "the name after the retry");
                }
                finally { server.Stop(); }
            }
        }

        [Fact]
        public void AnAnswerThatIsNotJsonDropsItsSuccessCallbacks()
        {
            using (var game = Home())
            {
                var port = game.Server.Port;
                game.Server.Stop();
                var listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                listener.Start();
                var stale = false;
                try
                {
                    var answered = listener.GetContextAsync().ContinueWith(t =>
                    {
                        var body = System.Text.Encoding.UTF8.GetBytes("<html>busy</html>");
                        t.Result.Response.OutputStream.Write(body, 0, body.Length);
                        t.Result.Response.Close();
                    });
                    Get<HttpService>().Post("01006", new WWWForm().Add("id", "1"), true).Success(() => stale = true);
                    game.Until(() => answered.IsCompleted, Net, "the answer that is not JSON");
                    game.Wait(1);
                }
                finally { listener.Stop(); listener.Close(); }
                var server = GameServer.Start(port);
                try
                {
                    var fresh = false;
                    Get<HttpService>().Post("01006", new WWWForm().Add("id", "1"), true).Success(() => fresh = true);
                    game.Until(() => fresh, Net, "the next answer");
                    Assert.False(stale);
                }
                finally { server.Stop(); }
            }
        }

        [Fact]
        public void ThePeriodicSyncOutlivesTheHeartCountdown()
        {
            using (var game = Home())
            {
                var me = game.Me();
                me.ByItem("properties", 1)["amount"] = 3;
                me.O("profile")["heartUpdatedAt"] = GameServer.Now(2);
                game.LogInAgain();
                game.Until(() => game.Text(Bar + "heartNum") == "4", Net, "the heart that came back");
                me.O("profile")["heartUpdatedAt"] = GameServer.Now(-5000);
                game.Wait(601);
                game.Until(() => game.Text(Bar + "heartNum") == "5", Net, "the heart of the 600 s sync");
            }
        }

        // ---- the rules under those jobs ----

        [Fact]
        public void TheMergeUpsertsAndDeletesListEntriesByIdAndOverwritesObjects()
        {
            using (var game = Home())
            {
                var user = Get<UserModel>();
                var hero = user.heroes[0];
                var res = JsonMapper.ToObject("{\"code\":0,\"user\":{\"heroes\":[{\"id\":" + hero.id + ",\"updated\":0},{\"id\":999,\"updated\":1,\"itemId\":20002,\"level\":7}]," +
                    "\"avatars\":[{\"id\":1,\"updated\":1,\"itemId\":30001,\"amount\":2}],\"profile\":{\"level\":4}},\"display\":{}}");
                foreach (var g in Get<HttpService>().guards.ToList()) g(res);
                Assert.DoesNotContain(user.heroes, x => x.id == hero.id);
                Assert.Equal(7, user.heroes.Single(x => x.id == 999).level);
                Assert.Equal(2, user.avatars.Single(x => x.id == 1).amount);
                Assert.Equal(4, user.profile.level);
                Assert.StartsWith("Player", user.profile.name);
                game.Until(() => game.Text(Bar + "level") == "Lv 4", Net, "the merged level in the top bar");
            }
        }

        [Fact]
        public void AFailedAnswerIsNotMerged()
        {
            using (var game = Home())
            {
                var user = Get<UserModel>();
                foreach (var g in Get<HttpService>().guards.ToList()) g(JsonMapper.ToObject("{\"code\":5,\"user\":{\"profile\":{\"level\":9}},\"display\":{}}"));
                Assert.Equal(1, user.profile.level);
            }
        }

        [Fact]
        public void TheArenaLocksTheSwipeBelowItsLevel()
        {
            using (var game = Home())
            {
                Get<CfgService>().sheets.TbConfig.Find(x => x.key == "ARENA_Unlocked_Level").value = 3;
                try
                {
                    game.Tap(Bar + "items0");
                    game.Until(() => Active(game, Pages + "HeroView"));
                    Host.Program.Drag(game.Find(Bar + "tv"), -100);
                    game.Until(() => Get<GlobalModel>().NavId == 1, Net, "the arena tab");
                    Host.Program.Drag(game.Find(Bar + "tv"), -100);
                    game.Wait(0.5f);
                    Assert.Equal(1, Get<GlobalModel>().NavId);
                    Assert.True(game.Find(Bar + "tv").GetComponent<TouchControlView>().passLock);
                }
                finally { Get<CfgService>().sheets.TbConfig.Find(x => x.key == "ARENA_Unlocked_Level").value = 1; }
            }
        }

        [Fact]
        public void AnAvatarNotOwnedIsRefusedWithoutARequest()
        {
            using (var game = Home())
            {
                Get<UserModel>().avatars.RemoveAll(x => x.itemId == 30002);
                Get<UserModel>().ChangePhoto(30002);
                game.Until(() => game.Text(Note + "/txtContent") == "Avatar does not exist!", Net, "the client's refusal");
            }
        }
    }
}
