using System.Linq;
using Beast.Arena;
using Beast.Common;
using strange.extensions.context.impl;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Beast.Tests
{
    [Collection("Engine")]
    public class BattleTests
    {
        static MVCSContext Context(string root) { return (MVCSContext)GameObject.Find(root).GetComponent<ContextView>().context; }

        /// <summary>From Home, the arena's start event (as the arena page dispatches it) until the fight starts.</summary>
        static Game ArenaBattle()
        {
            var game = new Game();
            game.Click("Root/Canvas/LoginView/playBtn");
            game.Until(() => game.Find("Root/Canvas/HomeCommonView/coinNum") != null, what: "home");
            Context("Root").dispatcher.Dispatch(ArenaEvent.BattleStart);
            game.Until(() => SceneManager.GetActiveScene().name == "Battle", what: "the battle scene");
            game.Wait(3);
            return game;
        }

        [Fact]
        public void Explore()
        {
            var sw = new System.IO.StringWriter();
            var old = System.Console.Out; System.Console.SetOut(sw);
            using (var game = ArenaBattle())
            {
                System.Console.SetOut(old);
                Host.Program.Run("tree", sw);
                System.Console.WriteLine(sw);
                Assert.Fail(sw.ToString());
            }
        }
    }
}
