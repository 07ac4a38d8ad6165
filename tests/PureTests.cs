using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.ArrayExtensions;
using Beast.Crypto;
using Beast.DS;
using Beast.Geom;
using Beast.Parttern;
using Beast.Utils;
using mg;
using ralvoria.fsm;
using ralvoria.grid;
using Xunit;

namespace Beast.Tests
{
    // The libraries that need neither the engine nor StrangeIoC: match-3 engine, grid, FSM, crypto, geometry, pools.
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
        public void MatcherFindsThreeInARow()
        {
            var rows = Plain();
            rows[0][2] = R;
            var grid = Board(rows);
            var groups = grid.helpers.Of<IMGMatcher>().Excute(grid.RowItems(0));
            Assert.Single(groups);
            Assert.Equal(new[] { 0, 1, 2 }, groups[0].Select(x => x.col).OrderBy(x => x));
            Assert.All(groups[0], x => Assert.Equal(0, x.row));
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
        public void SwapWithoutMatchSwapsBack()
        {
            var grid = Board(Plain());
            var (_, actor) = Swap(grid, 3, 0, 3, 1);
            Assert.Equal(new[] { MGState.Swap, MGState.Swap }, actor.acts.Select(a => a.state));
            Assert.Equal(Y, grid.Get(3, 0).value);
            Assert.Equal(G, grid.Get(3, 1).value);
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
        public void GridFindersAndShuffler()
        {
            var grid = new Grid<Cell<int>, int>();
            grid.Reset(5, 5, new int[,] { { 0, 0, 1, 0, 0 }, { 0, 0, 1, 0, 0 }, { 1, 1, 1, 1, 0 }, { 0, 0, 0, 0, 0 }, { 0, 0, 1, 0, 0 } });
            var cross = new FindCross<Grid<Cell<int>, int>, Cell<int>, int> { grid = grid };
            var found = new List<Cell<int>>();
            cross.Find(2, 2, ref found, c => c.value == 1);
            Assert.Equal(6, found.Count);

            var square = new FindSquare<Grid<Cell<int>, int>, Cell<int>, int> { grid = grid };
            var ring = new List<Cell<int>>();
            square.Find(0, 0, 2, -1, ref ring);
            Assert.Equal(new[] { 0, 1, 5, 6 }, ring.Select(c => c.cid).OrderBy(x => x));

            var shuffler = new Shuffler<Grid<Cell<int>, int>, Cell<int>, int> { grid = grid };
            shuffler.Shuffle();
            Assert.Equal(Enumerable.Range(0, 25), grid.FindAll(c => true).Select(c => c.cid).OrderBy(x => x));
            Assert.True(grid.FindAll(c => grid.Get(c.row, c.col) == c).Count == 25);
            Assert.Equal(7, grid.Count(c => c.value == 1));
        }

        [Fact]
        public void FsmMovesBetweenStates()
        {
            var fsm = new FsmLite<string, int>();
            var log = new List<string>();
            fsm.Add("idle").MoveTo("run").OnLeave((c, d) => log.Add("leave idle"));
            fsm.Add("run").Expire(1f).MoveTo("idle").OnEnter((c, d) => log.Add("run " + d));
            fsm.MoveTo("idle");
            fsm.Next(5);
            Assert.Equal(("run", "idle"), (fsm.currentState, fsm.prevState));
            fsm.Process(10f);
            Assert.Equal("run", fsm.currentState);
            fsm.Process(11f);
            Assert.Equal("idle", fsm.currentState);
            Assert.Equal(new[] { "leave idle", "run 5" }, log);
        }

        [Fact]
        public void FsmNextWithoutSelectorThrows()
        {
            var fsm = new FsmLite<string, int>();
            fsm.Add("end");
            fsm.MoveTo("end");
            Assert.Throws<InvalidOperationException>(() => fsm.Next());
        }

        [Fact]
        public void List2fConvertsAndFinds()
        {
            var a = new int[,] { { 1, 2, 3 }, { 4, 5, 6 } };
            var list = a.ToList2();
            Assert.Equal(a, list.ToArray2());
            var pos = list.PositionOf(5);
            Assert.Equal((1, 1), (pos.r, pos.c));
            Assert.Equal(new[] { 2, 1, 3, 5 }, a.CrossItems(0, 1));
            Assert.Equal(new[] { 4, 6 }, list.FindAll2(x => x % 2 == 0 && x > 2));
        }

        [Fact]
        public void Rc2DecryptsAndSha1Hashes()
        {
            var key = "sixteen-byte-key";
            var plain = "eight+eight=16by";
            byte[] enc;
            using (var rc2 = RC2.Create())
            {
                rc2.Mode = CipherMode.ECB; rc2.Padding = PaddingMode.None; rc2.Key = Encoding.UTF8.GetBytes(key);
                enc = rc2.CreateEncryptor().TransformFinalBlock(Encoding.UTF8.GetBytes(plain), 0, 16);
            }
            Assert.Equal(plain, RC.RC2Decrypt(enc, key));
            Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", SHA.SHA1String("abc"));
        }

        [Fact]
        public void Orientate2DOperations()
        {
            Assert.Equal(Orientation2D.Norteast, Orientation2D.Nort.Add(Orientation2D.East));
            Assert.Equal(Orientation2D.Nort, Orientation2D.Norteast.Sub(Orientation2D.East));
            Assert.Equal(Orientation2D.NiL, Orientation2D.Origin.Reverse());
            Assert.False(Orientation2D.Origin.IsValid());
            Assert.True(Orientation2D.Southwest.IsValid() && Orientation2D.Southwest.IsStandard());
            Assert.Equal(Orientation2D.Southeast, Orientate2D.Orientate8(0, 0, 1, -1));
            Assert.Equal(Orientation2D.West, Orientate2D.Orientate4(0, 0, -5, 2));
            Assert.Equal(Orientation2D.Origin, Orientate2D.Orientate4(0, 0, 0.5f, 0.5f, 1f));
            Assert.Equal("Norteast", Orientation2D.Norteast.toString());
        }

        [Fact]
        public void NonStandardOrientationPrintsAsUnknown()
        {
            Assert.False((Orientation2D.Nort | Orientation2D.South).IsStandard());
            Assert.Equal("?", (Orientation2D.Nort | Orientation2D.South).toString());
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
        public void ListfCountsNullAsEmptyAndShufflesInPlace()
        {
            Assert.True(Listf.IsEmpty<int>(null));
            Assert.True(new int[] { 3 }.IsNotEmpty());
            var list = Enumerable.Range(0, 20).ToList();
            List<int> shuffled = list.Shuffle();
            Assert.Same(list, shuffled);
            Assert.Equal(Enumerable.Range(0, 20), shuffled.OrderBy(x => x));
            Assert.Equal(new[] { 1, 2, 3 }, Listf.Flatten(new List<List<int>> { new List<int> { 1 }, new List<int> { 2, 3 } }));
        }

        [Fact]
        public void ArrayForEachVisitsEveryIndexOnce()
        {
            var seen = new List<string>();
            new int[2, 3].ForEach((arr, idx) => seen.Add(string.Join(",", idx)));
            Assert.Equal(6, seen.Distinct().Count());
            new int[0, 3].ForEach((arr, idx) => seen.Add("none"));
            Assert.Equal(6, seen.Count);
        }
    }
}
