using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Beast.Arena;
using Beast.Battle;
using Beast.Common;
using Beast.Data;
using Beast.World;
using mg;
using strange.extensions.context.impl;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Beast.Tests
{
    [Collection("Engine")]
    public class BattleTests
    {
        const int R = MGLogic.red, G = MGLogic.green, B = MGLogic.blue, Y = MGLogic.yellow;
        const string Cells = "Root/Canvas/GridView/cellContainer/";

        static MVCSContext Context() { return (MVCSContext)GameObject.Find("Root").GetComponent<ContextView>().context; }
        static T Get<T>() { return Context().injectionBinder.GetInstance<T>(); }

        /// <summary>From Home, the arena's start event (as the arena page dispatches it), until the fight starts.</summary>
        static Game Arena(System.Action<Game, BeastServer.Player> seed = null)
        {
            var game = Home(seed);
            Context().dispatcher.Dispatch(ArenaEvent.BattleStart);
            return Fight(game);
        }

        /// <summary>From Home, the world's start event for a stage with the player's first hero (as the ready page dispatches it).</summary>
        static Game World(int stageId, System.Action<Game, BeastServer.Player> seed = null)
        {
            var game = Home(seed);
            var stage = Get<StageModel>();
            stage.StageId = stageId;
            stage.Hero = Get<UserModel>().heroes[0];
            Context().dispatcher.Dispatch(WorldEvent.BattleStart, new DataBattleStart { stageId = stageId, heroId = stage.Hero.id });
            return Fight(game);
        }

        static Game Home(System.Action<Game, BeastServer.Player> seed = null)
        {
            var game = new Game().PlayToHome();
            if (seed == null) return game;
            seed(game, game.Me());
            game.LogInAgain();
            return game;
        }

        static Game Fight(Game game)
        {
            game.Until(() => SceneManager.GetActiveScene().name == "Battle" && GameObject.Find("Root") != null, 60, "the battle scene");
            game.Until(() => Get<SelfPlayer>().isRunning, what: "the fight");
            return game;
        }

        /// <summary>No runs of three: rows alternate two colours, columns run through four.</summary>
        static int[,] Plain()
        {
            var colours = new[] { R, G, B, Y };
            var b = new int[6, 7];
            for (int r = 0; r < 6; r++) for (int c = 0; c < 7; c++) b[r, c] = colours[(r + 2 * c) % 4];
            return b;
        }

        static void SetBoard(int[,] b)
        {
            var grid = Get<GridModel>().grid;
            for (int r = 0; r < 6; r++) for (int c = 0; c < 7; c++) grid.Get(r, c).value = b[r, c];
        }

        static string Cell(int row, int col) { return Cells + Get<GridModel>().grid.Get(row, col).cid; }

        static string Host(string command)
        {
            var output = new StringWriter();
            global::Host.Program.Run(command, output);
            return output.ToString();
        }

        static bool HasRun(MGGrid grid)
        {
            for (int r = 0; r < grid.rows; r++)
                for (int c = 0; c < grid.cols; c++)
                {
                    int v = grid.Get(r, c).value;
                    if (c + 2 < grid.cols && grid.Get(r, c + 1).value == v && grid.Get(r, c + 2).value == v) return true;
                    if (r + 2 < grid.rows && grid.Get(r + 1, c).value == v && grid.Get(r + 2, c).value == v) return true;
                }
            return false;
        }

        [Fact]
        public void SetupLaysABoardWithoutRunsAndShowsItWithBothTeams()
        {
            using (var game = Arena())
            {
                Assert.False(HasRun(Get<GridModel>().grid));
                var tree = Host("tree Root/Canvas");
                Assert.Equal(42, tree.Split('\n').Count(l => l.Contains(" at ")));
                Assert.Contains("playerName \"Rival", tree);
                Assert.Contains("hps1 [1]", tree);
            }
        }

        [Fact]
        public void TheFightStartsAfterTwoSecondsAndTheClockCountsDown()
        {
            using (var game = Home())
            {
                Context().dispatcher.Dispatch(ArenaEvent.BattleStart);
                game.Until(() => SceneManager.GetActiveScene().name == "Battle" && GameObject.Find("Root") != null);
                game.Wait(1.5f);
                Assert.False(Get<SelfPlayer>().isRunning);
                game.Wait(3);
                Assert.True(Get<SelfPlayer>().isRunning && Get<RobotPlayer>().isRunning);
                Assert.Equal((Get<BattleModel>().timeFull - 2).ToString(), game.Text("Root/Canvas/GUIView/txtClock"));
            }
        }

        [Fact]
        public void ASwipeThatMakesTwoRunsAttacksTheOpponent()
        {
            using (var game = Arena())
            {
                var b = Plain();
                b[0, 0] = R; b[1, 0] = R; b[2, 0] = B;
                b[0, 1] = B; b[1, 1] = B; b[2, 1] = R;
                SetBoard(b);
                var robot = Get<RobotPlayer>();
                int hp = robot.hp, hero = robot.currentHeroIndex;
                Host("swipe " + Cell(2, 0) + " right");
                game.Wait(2);
                Assert.True(robot.hp < hp || robot.currentHeroIndex > hero);
                Assert.True(Get<BattleModel>().cellKillNum >= 6);
            }
        }

        [Fact]
        public void ASwipeWithoutAMatchSwapsBack()
        {
            using (var game = Arena())
            {
                SetBoard(Plain());
                var grid = Get<GridModel>().grid;
                var left = grid.Get(2, 0);
                Host("swipe " + Cell(2, 0) + " right");
                game.Wait(1);
                Assert.Same(left, grid.Get(2, 0));
                Assert.Equal(0, Get<BattleModel>().cellKillNum);
            }
        }

        [Fact]
        public void TappingABombClearsItsArea()
        {
            using (var game = Arena())
            {
                var b = Plain();
                b[2, 2] = MGLogic.BOMB;
                SetBoard(b);
                Host("tap " + Cell(2, 2));
                game.Wait(2);
                Assert.True(Get<BattleModel>().cellKillNum >= 9);
            }
        }

        [Fact]
        public void TenBlueCellsFireTheHammerWhichTurnsThreeRedCellsGreen()
        {
            using (var game = Arena((g, p) =>
            {
                var hammer = g.Server.NewEquipment(p, 50001);
                p.L("equipments").Add(hammer);
                p.L("arenaEquipments")[0]["equipment"] = hammer.DeepClone();
            }))
            {
                SetBoard(Plain());
                var grid = Get<GridModel>().grid;
                int reds = grid.FindAll(x => x.value == R).Count;
                Context().dispatcher.Dispatch(GridEvent.Kill, grid.FindAll(x => x.value == B));
                game.Wait(4);
                Assert.Equal(reds - 3, grid.FindAll(x => x.value == R).Count);
                Assert.Equal(0f, Get<EquipmentModel>().records[0].ratio);
            }
        }

        [Fact]
        public void TheBossStageShowsItsEffect()
        {
            using (var game = World(2))
            {
                Assert.True(Get<BattleModel>().isBossStage);
                Assert.NotNull(game.Find("Root/Canvas/BossView/UI_effect_067(Clone)"));
            }
        }

        [Fact]
        public void TheTargetStageCountsKilledCellsDownAndWinsWhenItsTargetsAreDone()
        {
            using (var game = World(2))
            {
                const string Amount = "Root/Canvas/UIBehand/TargetView/items0/amount";
                Assert.Equal("12", game.Text(Amount));
                var reds = Get<GridModel>().grid.FindAll(x => x.row < 2);
                reds.ForEach(x => x.value = R);
                Context().dispatcher.Dispatch(GridEvent.Kill, reds.Take(3).ToList());
                Assert.Equal("9", game.Text(Amount));
                Context().dispatcher.Dispatch(GridEvent.Kill, reds.Skip(3).Take(9).ToList());
                Get<TargetModel>().CollectEquipmentTarget(50001);
                game.Wait(1);
                Assert.True(Get<BattleModel>().isGameOver);
                Assert.Equal(1, Get<BattleModel>().winOrLose);
            }
        }

        [Fact]
        public void TheLimitStageShowsItsCellsAndOnlyThoseFeedTheAttack()
        {
            using (var game = World(3, (g, p) => p.L("worlds").Add(new JsonObject { ["id"] = 2, ["updated"] = 1, ["worldId"] = 2, ["status"] = 2, ["stages"] = new JsonArray(), ["inviteFriends"] = new JsonArray() })))
            {
                Assert.NotNull(game.Find("Root/Canvas/UIBehand/LimitView/items1/Image"));
                SetBoard(Plain());
                var grid = Get<GridModel>().grid;
                var robot = Get<RobotPlayer>();
                int hp = robot.hp;
                Context().dispatcher.Dispatch(GridEvent.Kill, grid.FindAll(x => x.value == R).Take(6).ToList());
                game.Wait(1);
                Assert.Equal(hp, robot.hp);
                Context().dispatcher.Dispatch(GridEvent.Kill, grid.FindAll(x => x.value == G).Take(6).ToList());
                game.Wait(1);
                Assert.True(robot.hp < hp);
            }
        }

        [Fact]
        public void TimeOutEndsTheBattleIntoTheSettlement()
        {
            using (var game = World(1))
            {
                Get<BattleModel>().timeFull = 3;
                game.Until(() => Get<BattleModel>().isGameOver, what: "the time-out");
                Assert.Equal(0, Get<BattleModel>().winOrLose);
                game.Wait(1);
                game.Click("Root/Canvas/GUIView/winOrLose");
                game.Until(() => SceneManager.GetActiveScene().name == "Sattlement", what: "the settlement");
            }
        }

        [Fact]
        public void TheRobotsHeroesAllDyingWinsTheBattle()
        {
            using (var game = World(1))
            {
                var robot = Get<RobotPlayer>();
                for (int i = 0; i < 5 && !Get<BattleModel>().isGameOver; i++) { robot.Damage(robot.hp); game.Wait(0.1f); }
                Assert.Equal(1, Get<BattleModel>().winOrLose);
                game.Wait(1);
                Assert.NotNull(game.Find("Root/Canvas/GUIView/winOrLose/imgWin"));
            }
        }

        [Fact]
        public void PauseStopsTheClockAndResumeRestartsIt()
        {
            using (var game = Arena())
            {
                game.Click("Root/Canvas/GUIView/btnPause");
                var clock = game.Text("Root/Canvas/GUIView/txtClock");
                game.Wait(3);
                Assert.Equal(clock, game.Text("Root/Canvas/GUIView/txtClock"));
                Assert.Contains("BattlePauseView", Host("tree Root/Canvas"));
            }
        }
        [Fact]
        public void FourInARowCombineIntoABomb()
        {
            using (var game = Arena())
            {
                var b = Plain();
                b[0, 0] = R; b[1, 0] = R; b[2, 0] = B; b[3, 0] = R; b[4, 0] = G; b[2, 1] = R;
                SetBoard(b);
                Host("swipe " + Cell(2, 0) + " right");
                game.Wait(2);
                var grid = Get<GridModel>().grid;
                Assert.NotEmpty(grid.FindAll(x => x.value == MGLogic.BOMB)); // the refill may cascade into another
                Assert.True(Get<BattleModel>().cellKillNum >= 3);
            }
        }

        [Fact]
        public void TheNextRobotHeroComesWhenOneDies()
        {
            using (var game = Arena())
            {
                var robot = Get<RobotPlayer>();
                robot.Damage(robot.hp);
                game.Wait(1);
                Assert.Equal(1, robot.currentHeroIndex);
                Assert.Equal(robot.originHp, robot.hp);
                Assert.Contains("20002(Clone)", Host("tree Root/Canvas/VSHeroView/containers1"));
            }
        }

        [Fact]
        public void TwoOwnAttacksReadyTheSuperWhichStrikesTheOpponent()
        {
            using (var game = Arena())
            {
                var self = Get<SelfPlayer>();
                var robot = Get<RobotPlayer>();
                robot.CollectAttackPower(6);
                game.Wait(1);
                Assert.False(game.Find("Root/Canvas/GUIView/btnSuper").GetComponent<UnityEngine.UI.Button>().interactable);
                for (int i = 0; i < 2; i++) { self.CollectAttackPower(6); game.Wait(1); }
                game.Wait(3);
                Assert.True(game.Find("Root/Canvas/GUIView/btnSuper").GetComponent<UnityEngine.UI.Button>().interactable);
                int hp = robot.hp;
                game.Click("Root/Canvas/GUIView/btnSuper");
                game.Wait(2);
                Assert.True(robot.hp <= hp - robot.originHp / 10 + 1);
            }
        }

        [Fact]
        public void TheGuardSkillHealsAndItsBuffGathersCoinsFromKilledCells()
        {
            using (var game = Arena())
            {
                var self = Get<SelfPlayer>();
                self.Damage(10);
                self.Damage(10);
                game.Wait(2);
                Assert.Equal(self.originHp, self.hp);
                var cells = Get<GridModel>().grid.FindAll(x => x.row == 0 || (x.row == 1 && x.col < 2));
                Context().dispatcher.Dispatch(GridEvent.Kill, cells);
                Assert.Equal(5, Get<BattleModel>().coin);
            }
        }

        [Fact]
        public void TheGuardSkillIsReadyOnAnyOfItsStartValues()
        {
            using (var game = Arena())
            {
                var self = Get<SelfPlayer>();
                var guards = Get<BattleConf>().Skill.FindAll(x => x.initiativePassive == 12);
                guards.ForEach(x => x.startValueGroup = new[] { 2f, -1f });
                self.Damage(10);
                self.Damage(10);
                game.Wait(2);
                Assert.Equal(self.originHp, self.hp);
                // a -1 among the values stands for the start types past their end
                guards.ForEach(x => { x.startTypeGroup = new[] { HeroUtil.COND_ATTACK, HeroUtil.COND_RATE_DAMAGE }; x.startValueGroup = new[] { -1f }; });
                self.Damage(10);
                game.Wait(2);
                Assert.Equal(self.originHp, self.hp);
            }
        }

        [Fact]
        public void TheGuardsBuffEndsAfterItsLastLoopAndWithItsHero()
        {
            using (var game = Arena())
            {
                var self = Get<SelfPlayer>();
                var robot = Get<RobotPlayer>();
                var buff = Get<BattleConf>().Buff.Find(x => x.id == 3001);
                buff.launchType = HeroUtil.COND_RATE_DAMAGE; buff.launchValue = 1; buff.loopCount = 0; // one loop, on the hit that brings it
                for (int i = 0; i < 3; i++) self.Damage(10);
                Assert.Equal(5, Get<BattleModel>().coin);
                buff.effectType = 229; buff.loopCount = 99; // stops its hero's attacks
                self.Damage(10);
                self.Damage(self.hp);
                game.Wait(1);
                int hp = robot.hp;
                self.CollectAttackPower(6);
                game.Wait(1);
                Assert.True(robot.hp < hp);
            }
        }

        [Fact]
        public void AShieldOnTheRobotsDamageStopsItsAttack()
        {
            using (var game = Arena())
            {
                var self = Get<SelfPlayer>();
                var buff = Get<BattleConf>().Buff.Find(x => x.id == 3001);
                buff.selfGroup = GroupUtils.OPPONNTE_ROBOT; buff.effectType = 224; buff.loopCount = 99; // the guard puts it on the robot: it cancels the robot's damage
                self.Damage(10);
                self.Damage(10);
                game.Wait(2);
                Get<RobotPlayer>().CollectAttackPower(6);
                game.Wait(1);
                Assert.Equal(self.originHp, self.hp);
            }
        }

        [Fact]
        public void KilledCellsFlyToTheHammerThatCollectsThemAndToTheirBuffsTarget()
        {
            using (var game = Arena((g, p) =>
            {
                for (int i = 0; i < 2; i++)
                {
                    var hammer = g.Server.NewEquipment(p, 50001);
                    p.L("equipments").Add(hammer);
                    p.L("arenaEquipments")[i]["equipment"] = hammer.DeepClone();
                }
            }))
            {
                var view = game.Find("Root/Canvas/EquipmentView").GetComponent<EquipmentView>();
                view.slots[0] = new Vector3(-3, 0, 0);
                view.slots[1] = new Vector3(-6, 0, 0);
                SetBoard(Plain());
                var grid = Get<GridModel>().grid;
                Context().dispatcher.Dispatch(GridEvent.Kill, grid.FindAll(x => x.value == B).Take(8).ToList());
                game.Wait(2);
                var flown = view.GetComponentsInChildren<Transform>(true).Where(x => x.name == "eq_direct").ToList();
                var records = Get<EquipmentModel>().records;
                Assert.Equal(8, records.Sum(x => x.num));
                Assert.Equal(flown.Count(x => System.Math.Round(x.localPosition.x) == -3), records[0].num);
                Assert.Equal(flown.Count(x => System.Math.Round(x.localPosition.x) == -6), records[1].num);
                // a killed cell of the hammer's change type plays its buff's flight to the opponent
                var buff = Get<BattleConf>().Buff.Find(x => x.id == 3001);
                buff.assetFlight = "eq_direct";
                buff.outputGroup = GroupUtils.OPPONNTE_ROBOT;
                Get<EquipmentModel>().confs.ForEach(x => x.buffIdGroup = new[] { 3001 });
                Context().dispatcher.Dispatch(GridEvent.Kill, grid.FindAll(x => x.value == G).Take(1).ToList());
                Assert.NotNull(game.Find("Root/Canvas/BuffView/eq_direct"));
            }
        }

        [Fact]
        public void ResumeRestartsTheClockAndQuitEndsTheBattle()
        {
            using (var game = Arena())
            {
                game.Click("Root/Canvas/GUIView/btnPause");
                game.Wait(1);
                game.Click("Root/Canvas/BattlePauseView/BtnResume");
                var clock = game.Text("Root/Canvas/GUIView/txtClock");
                game.Wait(2);
                Assert.NotEqual(clock, game.Text("Root/Canvas/GUIView/txtClock"));
                game.Click("Root/Canvas/GUIView/btnPause");
                game.Click("Root/Canvas/BattlePauseView/btnQuit");
                Assert.True(Get<BattleModel>().isGameOver);
                Assert.Equal(0, Get<BattleModel>().winOrLose);
                game.Wait(0.1f);
                Assert.Null(game.Find("RobotPlayerTimer"));
            }
        }

        [Fact]
        public void CalcDividesWithoutDividingByZeroAndTakesTheValueForOtherOperators()
        {
            Assert.Equal(2.5f, Calc.Eval(10, 4, 123));
            Assert.Equal(0f, Calc.Eval(10, 0, 123));
            Assert.Equal(4f, Calc.Eval(10, 4, 0));
        }
    }
}
