using System.Linq;
using UnityEngine;
using Xunit;

namespace Beast.Tests
{
    [Collection("Engine")]
    public class TutorialTests
    {
        const string Home = "Root/Canvas/HomeCommonView/", WorldPage = Home + "SubPageView/WorldView/";
        const string World = "Root/TutorialWorldView(Clone)", Incubator = "Root/TutorialIncubatorView(Clone)";
        static readonly int[] Battle = { 1, 2, 3 }, Worlds = { 11, 12, 13, 14, 15, 16, 17, 18 }, Incubators = { 21, 22, 23 };

        /// <summary>Logs a new player in, with these tutorials done on the server, and waits for home.</summary>
        static Game AtHomeWith(params int[][] done)
        {
            var game = new Game();
            game.Server.NewPlayerTutorials.Clear();
            game.Server.NewPlayerTutorials.AddRange(done.SelectMany(x => x));
            IncubatorTests.AtHome(game);
            game.Wait(0.5f);
            return game;
        }

        static int[] Done(Game game) { return game.Me().U["tutorialList"].AsArray().Select(x => (int)x).OrderBy(x => x).ToArray(); }

        static string Step(Game game, string overlay)
        {
            var t = game.Find(overlay).transform;
            for (int i = 0; i < t.childCount; i++) if (t.GetChild(i).gameObject.activeSelf) return t.GetChild(i).name;
            return null;
        }

        [Fact]
        public void TheTutorialBattleShowsItsStepsPlaysTheSwapAndCommitsEachStep()
        {
            using (var game = new Game(tutorialDone: false))
            {
                const string View = "Root/Canvas/BattleRoot/TutorialBattleView";
                game.Until(() => game.Find(View + "/steps0") != null && game.Find(View + "/steps1") == null, Game.Net, "the first step");
                var grid = SattlementTests.Get<Beast.Battle.GridModel>().grid;
                game.Click(View);
                Assert.Equal("steps1", Step(game, View));
                game.Click(View);
                game.Until(() => grid.Get(2, 2).value == 4, what: "the swap of (2,2) with its west neighbour");
                game.Click(View);
                game.Until(() => Done(game).SequenceEqual(Battle), Game.Net, "the commits");
                Assert.Null(game.Find(View));
            }
        }

        [Fact]
        public void TheTutorialBattleEndsInTheCartoonWhoseButtonLeadsHome()
        {
            using (var game = new Game(tutorialDone: false))
            {
                game.Until(() => game.Find("Root/Canvas/BattleRoot/TutorialBattleView") != null, what: "the tutorial battle");
                game.Wait(0.5f);
                SattlementTests.Context().dispatcher.Dispatch(Beast.Battle.GameEvent.GameShutdownCmd);
                SattlementTests.Tap(game, "Canvas/CartoonView/contineBtn");
                game.Until(() => game.Find(Home + "coinNum") != null, what: "home");
            }
        }

        [Fact]
        public void APlayerPastTheBattleSeesTheWorldOverlayAndOnlyIt()
        {
            using (var game = AtHomeWith(Battle))
            {
                Assert.Equal("steps0", Step(game, World));
                Assert.Null(game.Find(Incubator));
            }
        }

        [Fact]
        public void APlayerWithEveryTutorialDoneSeesNoOverlay()
        {
            using (var game = AtHomeWith(Battle, Worlds, Incubators))
            {
                Assert.Null(game.Find(World));
                Assert.Null(game.Find(Incubator));
            }
        }

        [Fact]
        public void TheWorldOverlayFollowsThePlayerIntoTheFirstStageAndCommitsEachStep()
        {
            using (var game = AtHomeWith(Battle))
            {
                const string Ready = "Root/Canvas/WorldReadyView/";
                game.Click(Home + "items3");
                game.Until(() => Step(game, World) == "steps1", what: "the world page step");
                game.Click(World);
                Assert.Equal("steps2", Step(game, World));
                game.Tap(WorldPage + "content/worlds/content/Container1/0/btn");
                game.Until(() => Step(game, World) == "steps3", what: "the stages step");
                game.Tap("Root/Canvas/WorldStagesView/worldStages/content/StageRow(Clone)/stages0/btn");
                game.Tap(Ready + "addHeroBtns0");
                game.Tap("Root/Canvas/WorldHeroSelectPopup/pn/content/Container1/1/Select");
                game.Tap("Root/Canvas/WorldHeroSelectPopup/addBtn");
                game.Until(() => Step(game, World) == "steps7", Game.Net, "the go step");
                game.Tap(Ready + "goBtn");
                game.Until(() => Done(game).Contains(18), Game.Net, "the last commit");
                Assert.Equal(Battle.Concat(Worlds), Done(game));
            }
        }

        [Fact]
        public void TheIncubatorOverlayFollowsTheFirstEggAndCommitsItsThreeSteps()
        {
            using (var game = AtHomeWith(Battle, Worlds))
            {
                Assert.Equal("steps1", Step(game, Incubator));
                game.Tap(IncubatorTests.Page + "startBtn");
                Assert.Equal("steps2", Step(game, Incubator));
                game.Tap(IncubatorTests.Page + "finishBtn");
                game.Until(() => Done(game).Contains(23), Game.Net, "the last commit");
                Assert.Null(Step(game, Incubator));
                Assert.Equal(Battle.Concat(Worlds).Concat(Incubators), Done(game));
            }
        }

        [Fact]
        public void TheIncubatorOverlayResumesAtTheFirstStepNotDone()
        {
            using (var game = AtHomeWith(Battle, Worlds, new[] { 21, 22 }))
                Assert.Equal("steps2", Step(game, Incubator));
        }

        [Fact]
        public void AnHttpErrorDuringATutorialGoesBackToLogin()
        {
            using (var game = AtHomeWith(Battle, Worlds))
            {
                game.Server.Stop();
                game.Tap(IncubatorTests.Page + "startBtn");
                game.Until(() => game.Find("Root/Canvas/LoginView") != null, Game.Net, "the login view");
            }
        }
    }
}
