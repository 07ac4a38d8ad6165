using System;
using System.Collections.Generic;
using System.Linq;
using Beast.DS;
using Beast.Geom;
using Beast.Parttern;
using Beast.Utils;
using mg;
using ralvoria.grid;
using Xunit;

namespace Beast.Tests
{
    // The libraries that need neither the engine nor StrangeIoC: the match-3 engine, its grid and pools.
    public class PureTests
    {
        const int R = MGLogic.red, G = MGLogic.green, B = MGLogic.blue, Y = MGLogic.yellow;

        // Plays every state at once, in place of the battle's GridView.
        class Actor : IMGActor<MGState>
        {
            public List<(MGState state, int n)> acts = new List<(MGState, int)>();
            public void Act(MGState s, List<MGCell> c, Action cb = null, MGCell head = null) { acts.Add((s, c.Count)); cb?.Invoke(); }
            public void Act(MGState s, List<List<MGCell>> c, Action cb = null) { acts.Add((s, c.Sum(x => x.Count))); cb?.Invoke(); }
            public void Act(MGState s, List<List<MGCell>> c, List<MGCell> bombs, Action cb = null) { acts.Add((s, c.Sum(x => x.Count))); cb?.Invoke(); }
        }

        // The board as Battle/GridModel.Install(datas) builds it; rows[0] is row 0.
        static MGGrid Board(params int[][] rows)
        {
            var grid = new MGGrid { logic = Singleton<MGLogic>.Instance };
            grid.actions.AddRange(new IMGCellAction[] { new BombAction(), new TNTAction(), new CannonAction() });
            grid.actions.ForEach(x => x.grid = grid);
            grid.helpers.AddRange(new object[] { new MGMatcher(grid), new MGSwapMatcher(grid), new MGProduce(grid), new MGAlign(grid), new MGChainBomb(grid), new MGCombine(grid), new MGBomb(grid) });
            grid.Reset(rows.Length, rows[0].Length, rows.ToArray2());
            return grid;
        }

        static int[][] Plain() => new[] {
            new[] { R, R, G, Y },
            new[] { G, B, R, B },
            new[] { B, Y, G, Y },
            new[] { Y, G, B, R } };

        // As GridMediator.OnSwap: a machine from the pool, moved to Swap with the two cells.
        static (MGMachine, Actor) Swap(MGGrid grid, int r1, int c1, int r2, int c2)
        {
            var pool = Singleton<ObjectPool<MGMachine>>.Instance;
            if (!pool.initialized) pool.Initialize(10);
            var machine = pool.Create();
            var actor = new Actor();
            machine.context.fsm = machine;
            machine.context.actor = actor;
            machine.context.grid = grid;
            machine.MoveTo(MGState.Swap, new List<MGCell> { grid.Get(r1, c1), grid.Get(r2, c2) });
            return (machine, actor);
        }

        static void AssertSettled(MGGrid grid)
        {
            Assert.False(grid.HasKills());
            Assert.False(grid.HasWorks());
            for (int r = 0; r < grid.rows; r++)
                for (int c = 0; c < grid.cols; c++)
                {
                    var cell = grid.Get(r, c);
                    Assert.True(cell.row == r && cell.col == c && grid.logic.IsValid(cell.value));
                }
            Assert.Equal(grid.rows * grid.cols, grid.FindAll(x => true).Select(x => x.cid).Distinct().Count());
        }

        [Fact]
        public void SwapIntoMatchKillsThreeAndRefillsTheBoard()
        {
            var grid = Board(Plain());
            var (machine, actor) = Swap(grid, 0, 2, 1, 2);
            Assert.Equal((MGState.Swap, 2), actor.acts[0]);
            Assert.Equal((MGState.Kill, 3), actor.acts[1]);
            Assert.Contains(actor.acts, a => a.state == MGState.Produce);
            Assert.Equal(MGState.Exit, machine.currentState);
            Assert.Contains(machine, Singleton<ObjectPool<MGMachine>>.Instance.GetUnused());
            AssertSettled(grid);
        }

        [Fact]
        public void SwappedBombClearsItsSquare()
        {
            var rows = new[] {
                new[] { R, G, B, Y, R },
                new[] { G, B, Y, R, G },
                new[] { B, Y, MGLogic.BOMB, G, B },
                new[] { Y, R, G, B, Y },
                new[] { R, G, B, Y, R } };
            var grid = Board(rows);
            var (_, actor) = Swap(grid, 2, 2, 2, 1);
            Assert.Equal((MGState.Kill, 9), actor.acts[1]);
            AssertSettled(grid);
        }

        [Fact]
        public void OverlappingMatchesMergeIntoOneGroup()
        {
            var rows = Plain();
            rows[0][2] = R; rows[1][0] = R; rows[2][0] = R;
            rows[1][2] = G; rows[2][1] = G;
            var grid = Board(rows);
            var groups = grid.helpers.Of<IMGMatcher>().Excute(new List<MGCell> { grid.Get(0, 2), grid.Get(2, 0) });
            Assert.Single(groups);
            Assert.Equal(5, groups[0].Count);
        }

        [Fact]
        public void GridRefusesToSwapAKilledCell()
        {
            var grid = Board(Plain());
            grid.Kill(new List<MGCell> { grid.Get(0, 0) });
            Assert.False(grid.Swap(grid.Get(0, 0), grid.Get(0, 1)));
            Assert.False(grid.Swap(0, 0, 0, 9));
            Assert.True(grid.Swap(1, 0, 1, 1));
        }

        [Fact]
        public void FindPieGathersTheCellsJoinedEightWays()
        {
            var grid = Board(Plain());
            Predicate<MGCell> red = x => x.value == R;
            var found = new List<MGCell>();
            new FindPie<MGGrid, MGCell, int> { grid = grid }.Find(0, 0, ref found, red);
            var found2 = new List<MGCell> { grid.Get(0, 0) };
            grid.FindPie<MGGrid, List<MGCell>, MGCell, int>(0, 0, ref found2, red);
            foreach (var list in new[] { found, found2 })
                Assert.Equal(new[] { grid.Get(0, 0), grid.Get(0, 1), grid.Get(1, 2) }, list.OrderBy(x => x.cid));
        }

        [Fact]
        public void AlignWithoutAPredicateKeepsTheBoard()
        {
            var grid = Board(Plain());
            var cells = new List<MGCell> { grid.Get(1, 2) };
            List<MGCell> ret = new List<MGCell>(), ret2 = new List<MGCell>();
            new MGAlign(grid).Align(cells, ref ret);
            grid.YAlignment<MGGrid, List<MGCell>, MGCell, int>(cells, ref ret2);
            Assert.Equal(3, ret.Count);
            Assert.Equal(ret, ret2);
            AssertSettled(grid);
            Assert.Equal(Plain().SelectMany(x => x), grid.FindAll(x => true).Select(x => x.value));
        }

        [Fact]
        public void CannonShotSkipsKilledSimilarCells()
        {
            var rows = Plain();
            rows[3][3] = MGLogic.CANNON; rows[2][2] = MGLogic.green2;
            var grid = Board(rows);
            grid.Kill(new List<MGCell> { grid.Get(2, 2) });
            var shot = grid.helpers.Of<IMGBomb>().Excute(new List<MGCell> { grid.Get(3, 3), grid.Get(0, 2) });
            Assert.Equal(new[] { grid.Get(0, 2), grid.Get(1, 0), grid.Get(3, 1), grid.Get(3, 3) }, shot[0].OrderBy(x => x.cid));
        }

        [Fact]
        public void SearchesOfATwoWayListPassNullCells()
        {
            var rows = new List<List<string>> { new List<string> { null, "a" } };
            Assert.True(rows.Contains2("a"));
            Assert.False(rows.Contains2("b"));
            Assert.Equal(1, rows.ToArray2().PositionOf("a").c);
        }

        [Fact]
        public void OrientationOutsideTheNamedOnesReadsAsItsNumber()
        {
            Assert.Equal("5", (Orientation2D.Nort | Orientation2D.South).toString());
        }

        class Thing : IDisposable { public bool disposed; public void Dispose() { disposed = true; } }

        [Fact]
        public void ObjectPoolCreatesAndRecycles()
        {
            var pool = new ObjectPool<Thing>();
            pool.Initialize(1);
            Thing a = pool.Create(), b = pool.Create();
            Assert.True(pool.Recycle(a));
            Assert.False(pool.Recycle(b));
            Assert.True(b.disposed && !a.disposed);
            Assert.False(pool.Recycle(new Thing()));
            Assert.Same(a, pool.Create());
            Assert.Equal(new[] { a }, pool.GetUsed());
        }

        [Fact]
        public void ACallbackThatRegistersAnotherForItsPidLetsTheOthersRun()
        {
            var map = new Beast.Common.HttpCallbackMap<string, LitJson.JsonData>();
            var calls = 0;
            map.AddOnce("01006", () => { calls++; map.AddOnce("01006", () => { }); });
            map.AddOnce("01006", () => calls++);
            map.Call("01006", null);
            Assert.Equal(2, calls);
        }

        [Fact]
        public void LogicMatchesSimilarColoursAndCombinesOnlyFromFive()
        {
            var logic = new MGLogic();
            Assert.True(logic.Match(G, MGLogic.green2));
            Assert.False(logic.Match(G, B));
            Assert.False(logic.Match(MGLogic.BOMB, MGLogic.BOMB));
            Assert.Equal(logic.nil, logic.Combine(R, 4));
            Assert.Equal(MGLogic.BOMB, logic.Combine(R, 5));
            Assert.Equal(MGLogic.CANNON, logic.Combine(R, 9));
            Assert.Equal(logic.nil, logic.Combine(MGLogic.BOMB, 5));
        }
    }
}
