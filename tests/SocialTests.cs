using System.Linq;
using Beast.Common;
using BeastServer;
using strange.extensions.context.impl;
using UnityEngine;
using Xunit;
using static Beast.Tests.Game;

namespace Beast.Tests
{
    // Inbox, friends and quests as the player uses them from the home screen, and their rules.
    [Collection("Engine")]
    public class SocialTests
    {
        const string Bar = "Root/Canvas/HomeCommonView/", Incubator = Bar + "SubPageView/IncubatorView/";
        const string Inbox = "Root/Canvas/InboxView/", Friends = "Root/Canvas/FriendView/", Quests = "Root/Canvas/QuestView/";
        const string Note = "Root/Canvas/GlobalNotificationPopup/txtContent", Reward = "Root/Canvas/RewardView/";

        static Game Home() { return new Game().PlayToHome(); }

        static string ItemText(Game game, string list, int i, string child) { return game.Find(list + "content").transform.GetChild(i).Find(child).GetComponent<UnityEngine.UI.Text>().text; }
        static void TapItem(Game game, string list, int i, string child) { game.Wait(0.1f); Host.Program.Click(game.Find(list + "content").transform.GetChild(i).Find(child).gameObject); }
        static void OpenInbox(Game game) { game.Tap(Bar + "mailBtn"); game.Until(() => game.Find(Inbox + "listDS/content").transform.childCount == 2, Net, "two mails"); }

        /// <summary>Connects Facebook from the friend view (the home scene comes back with the friend the uploaded list holds)
        /// and opens the friend view again.</summary>
        static void Connect(Game game)
        {
            game.Tap(Bar + "fbBtn");
            game.Tap(Friends + "connectBtn");
            game.Until(() => Get<SNSService>().isLogin && Get<UserModel>().friends.Count == 1 && game.Find(Friends + "closeBtn") == null, Net, "home again");
            game.Tap(Bar + "fbBtn");
        }

        // ---- inbox ----

        [Fact]
        public void OpeningTheInboxListsTheMails()
        {
            using (var game = Home())
            {
                game.See(Bar + "numTxt", "2");
                OpenInbox(game);
                Assert.Equal("Welcome", ItemText(game, Inbox + "listDS/", 0, "titleTxt"));
                Assert.Equal("News", ItemText(game, Inbox + "listDS/", 1, "titleTxt"));
            }
        }

        [Fact]
        public void ReadingAMailMarksItReadAndLowersTheCounter()
        {
            using (var game = Home())
            {
                OpenInbox(game);
                TapItem(game, Inbox + "listDS/", 1, "first");
                game.See(Bar + "numTxt", "1");
                Assert.Equal(2, GameServer.I(game.Me().L("mails")[1], "status"));
            }
        }

        [Fact]
        public void ClaimingAMailShowsItsRewards()
        {
            using (var game = Home())
            {
                game.Tap(Bar + "mailBtn");
                game.Tap("InboxItem(Clone)/first");
                game.Tap("InboxDetailItem(Clone)/claimBtn");
                game.See(Reward + "rewardItems0/amount", "x20");
                Assert.Equal("x1", game.Text(Reward + "rewardItems1/amount"));
                game.Until(() => game.Find("InboxDetailItem(Clone)/claimed") != null, Net, "claimed");
                Assert.Equal(120, game.Me().Amount(2));
            }
        }

        [Fact]
        public void ClaimAllTakesTheClaimableMailsThenHasNoneLeft()
        {
            using (var game = Home())
            {
                game.Tap(Bar + "mailBtn");
                game.Tap(Inbox + "claimAllBtn");
                game.See(Reward + "rewardItems0/amount", "x20");
                game.Tap(Reward + "confirmBtn");
                Assert.Equal(4, GameServer.I(game.Me().L("mails")[0], "status"));
                game.Tap(Inbox + "claimAllBtn");
                game.See(Note, "No mail!");
            }
        }

        [Fact]
        public void ClaimAllSendsNothingWhenEveryRewardMailIsClaimedOrHasNoItems()
        {
            using (var game = Home())
            {
                Get<UserModel>().userMails.Find(x => x.type == 3).status = 4;
                game.Tap(Bar + "mailBtn");
                game.Tap(Inbox + "claimAllBtn");
                game.See(Note, "No mail!");
                Assert.Equal(1, GameServer.I(game.Me().L("mails")[0], "status"));
            }
        }

        [Fact]
        public void ConfirmingAPlainMailMarksItHandled()
        {
            using (var game = Home())
            {
                OpenInbox(game);
                TapItem(game, Inbox + "listDS/", 1, "first");
                game.See("InboxDetailItem(Clone)/btnTxt", "Yes");
                game.Tap("InboxDetailItem(Clone)/claimBtn");
                game.Until(() => game.Find("InboxDetailItem(Clone)/claimBtn") == null, Net, "the mail handled");
                Assert.Equal(4, GameServer.I(game.Me().L("mails")[1], "status"));
            }
        }

        [Fact]
        public void AMailDueWithinADayShowsItsHoursOrMinutes()
        {
            using (var game = Home())
            {
                game.Me().L("mails")[0]["expiredAt"] = GameServer.Now(5 * 3600 + 60);
                game.Me().L("mails")[1]["expiredAt"] = GameServer.Now(10 * 60 + 30);
                OpenInbox(game);
                Assert.Equal("Valid time:5 hours", ItemText(game, Inbox + "listDS/", 0, "validTxt"));
                Assert.Equal("Valid time:10 minutes", ItemText(game, Inbox + "listDS/", 1, "validTxt"));
            }
        }

        [Fact]
        public void SettingTheUnreadMailsReadMarksThemOnTheServer()
        {
            using (var game = Home())
            {
                IncubatorTests.Get<Beast.Inbox.InboxModel>().dispatcher.Dispatch(Beast.Inbox.InboxEvent.SetUnread);
                game.Until(() => game.Me().L("mails").All(x => GameServer.I(x, "status") == 2), Net, "the mails read");
            }
        }

        // ---- friends ----

        [Fact]
        public void TheFriendViewShowsTheOwnCardAndTheInviteProgress()
        {
            using (var game = Home())
            {
                game.Tap(Bar + "fbBtn");
                game.See(Friends + "invateNumTxt", "0/1");
                Assert.Equal(Get<UserModel>().profile.name, game.Text(Friends + "userName"));
                Assert.Equal("x10", game.Text(Friends + "reward1NumTxt"));
                Assert.NotNull(game.Find(Friends + "connectBtn"));
                Assert.Null(game.Find(Friends + "inviteBtn"));
            }
        }

        [Fact]
        public void ConnectingFacebookUploadsTheFriendListAndListsTheFriends()
        {
            using (var game = Home())
            {
                var me = game.Me();
                Connect(game);
                game.Until(() => game.Find(Friends + "listViewDs/content").transform.childCount == 1, Net, "the friend");
                Assert.Equal("Local Test Friend", ItemText(game, Friends + "listViewDs/", 0, "name"));
                Assert.NotNull(game.Find(Friends + "inviteBtn"));
                Assert.Single(me.L("friends"));
            }
        }

        [Fact]
        public void AFriendTaskAdvancesWhenItsHeroHelpsInAWorldBattleAndItsRewardIsClaimed()
        {
            using (var game = Home())
            {
                var me = game.Me();
                Connect(game);
                game.Tap("FriendItem(Clone)/first");
                game.See("FriendTaskItem(Clone)/taskInfoTxt", "0/1");
                game.Tap(Friends + "closeBtn");
                game.Tap(Bar + "items3");
                game.Tap(Bar + "SubPageView/WorldView/content/worlds/content/Container1/0/btn");
                game.Tap("Root/Canvas/WorldStagesView/worldStages/content/StageRow(Clone)/stages0/btn");
                game.Tap("Root/Canvas/WorldReadyView/addHeroBtns0");
                game.Tap("Root/Canvas/WorldHeroSelectPopup/addBtn");
                game.Tap("Root/Canvas/WorldReadyView/addHeroBtns1");
                game.Tap("Root/Canvas/FriendHeroView/list/content/FriendHeroItem(Clone)/confirm");
                game.Tap("Root/Canvas/WorldReadyView/goBtn");
                game.Until(() => game.Find("Root/Canvas/GUIView") != null, Net, "the battle");
                SattlementTests.EndBattle(game, 1);
                game.Tap("Root/Canvas/SattlementView/SattlementWinWorldView(Clone)/backBtn");
                game.Tap(Bar + "fbBtn");
                game.Tap("FriendItem(Clone)/first");
                game.Tap("FriendTaskItem(Clone)/claimBtn");
                game.See(Reward + "rewardItems0/amount", "x50");
                game.Until(() => game.Find("FriendTaskItem(Clone)/claimedImage") != null, Net, "claimed");
            }
        }

        [Fact]
        public void AFriendTaskIsClaimedOnceAfterItsRowFoldsAndOpensAgain()
        {
            using (var game = Home())
            {
                var user = Get<UserModel>();
                var me = game.Me();
                game.Tap(Bar + "fbBtn");
                game.Tap(Friends + "connectBtn");
                game.Until(() => user.friends.Count == 1 && game.Find(Friends + "closeBtn") == null, Net, "home again");
                me.L("friends")[0]["friendTask"][0]["progress"] = 1;
                var friend = user.friends[0];
                friend.friendTask[0].progress = 1;
                user.friends.Add(new Beast.Data.VoFriend { facebookId = "999", profile = friend.profile, friendTask = friend.friendTask }); // one the social list lacks
                game.Tap(Bar + "fbBtn");
                game.Until(() => game.Find(Friends + "listViewDs/content").transform.childCount == 1, Net, "the friend");
                int claims = 0;
                ((MVCSContext)Object.FindObjectOfType<Beast.Home.HomeBootstrap>().context).dispatcher.AddListener(Beast.Friends.FriendEvent.ClaimFriendTaskReward, () => claims++);
                for (int i = 0; i < 3; i++) game.Tap("FriendItem(Clone)/first"); // open, fold, open: the task list comes back from the pool
                game.Tap("FriendTaskItem(Clone)/claimBtn");
                game.See(Reward + "rewardItems0/amount", "x50");
                Assert.Equal(1, claims);
            }
        }

        [Fact]
        public void AMilestoneRewardIsClaimedOnce()
        {
            using (var game = Home())
            {
                var me = game.Me();
                Connect(game);
                game.Tap(Friends + "claimBtn");
                game.See(Reward + "rewardItems0/amount", "x10");
                game.Until(() => game.Find(Friends + "claimBtn") == null, Net, "the claim gone");
                Assert.Equal(110, me.Amount(2));
            }
        }

        [Fact]
        public void AFriendsProfileOpensFromTheList()
        {
            using (var game = Home())
            {
                Connect(game);
                var uid = Get<UserModel>().friends[0].profile.uid;
                game.Tap("FriendItem(Clone)/viewBtn");
                game.See("Root/Canvas/PlayerProfileView/idTxt", uid.ToString());
            }
        }

        // ---- quests ----

        [Fact]
        public void TheQuestViewListsTheDailiesAndTheAchievements()
        {
            using (var game = Home())
            {
                game.Tap(Incubator + "questBtn");
                game.Until(() => game.Find(Quests + "quests/content").transform.childCount == 4, Net, "four dailies");
                Assert.Equal("1/1", ItemText(game, Quests + "quests/", 1, "pbTxt"));
                Assert.Equal("Gladiator", ItemText(game, Quests + "achievements/", 0, "titleTxt"));
            }
        }

        [Fact]
        public void AQuestRewardIsClaimedAndTheQuestShowsClaimed()
        {
            using (var game = Home())
            {
                game.Tap(Incubator + "questBtn");
                game.Tap("QuestItem(Clone)/claimBtn");
                game.See(Reward + "rewardItems0/amount", "x100");
                game.Until(() => game.Find("QuestItem(Clone)/claimedImage") != null, Net, "claimed");
                Assert.Null(game.Find("QuestItem(Clone)/claimBtn"));
                var times = game.Find(Quests + "quests/content").GetComponentsInChildren<UnityEngine.UI.Text>(true).Where(x => x.name == "timeTxt").ToList();
                var before = times.Select(x => x.text).ToList();
                game.Wait(2);
                Assert.Equal(4, times.Count(x => x.gameObject.activeInHierarchy)); // the claimed quest's too
                Assert.All(times, x => Assert.NotEqual(before[times.IndexOf(x)], x.text));
                Assert.Equal(1100, game.Me().Amount(3));
            }
        }

        [Fact]
        public void GoLeadsToTheWorldOrTheArena()
        {
            using (var game = Home())
            {
                game.Tap(Incubator + "questBtn");
                game.Tap("QuestItem(Clone)/goBtn");
                game.Until(() => Get<GlobalModel>().NavId == 3, Net, "the world");
                game.Tap(Bar + "items2");
                game.Tap(Incubator + "questBtn");
                TapItem(game, Quests + "quests/", 3, "goBtn");
                game.Until(() => Get<GlobalModel>().NavId == 1, Net, "the arena");
            }
        }
    }
}
