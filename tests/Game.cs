// Test helper: the program as the host joins it (the engine's frame loop, the scene table, the real
// contexts) against the server stand-in on a free local port, with a fresh PlayerPrefs.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BeastServer;
using strange.extensions.context.impl;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Beast.Tests
{
    public sealed class Game : IDisposable
    {
        public readonly GameServer Server;

        /// <summary>Starts the server and the program; tutorialDone leaves the record that stops the automatic guest login
        /// and has the server start new players with every tutorial done.</summary>
        public Game(bool tutorialDone = true)
        {
            Engine.Reset();
            Context.firstContext = null; // a fresh start of the app
            PlayerPrefs.DeleteAll();
            if (tutorialDone) PlayerPrefs.SetInt("tutorialRecord", 1);
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server = GameServer.Start(port);
            if (tutorialDone) Server.NewPlayerTutorials.AddRange(Server.Tb("TbTutorial").Select(x => GameServer.I(x, "kid")).Where(x => x > 0));
            Environment.SetEnvironmentVariable("BEAST_API_URL", "http://127.0.0.1:" + port + "/{0}/action/");
            Host.Program.Start();
        }

        /// <summary>Runs frames until the condition holds; fails after `seconds` of game time, but not
        /// before ten seconds of real time, so that a slow first answer of the server is waited for.</summary>
        public void Until(Func<bool> done, float seconds = 20, string what = null)
        {
            var real = System.Diagnostics.Stopwatch.StartNew();
            for (float t = 0; t < seconds || real.Elapsed.TotalSeconds < 10; t += Host.Program.FrameTime)
            {
                if (done()) return;
                Engine.Frame(Host.Program.FrameTime);
                Thread.Sleep(1); // lets the HTTP answers arrive
            }
            Assert.Fail("timed out waiting for " + (what ?? "the condition"));
        }

        public void Wait(float seconds) { for (float t = 0; t < seconds; t += Host.Program.FrameTime) Engine.Frame(Host.Program.FrameTime); }

        /// <summary>Quits and starts the program again on the same server, keeping PlayerPrefs: the player's next start.</summary>
        public void Restart()
        {
            PlayerPrefs.Save();
            Engine.Reset();
            Context.firstContext = null;
            Host.Program.Start();
        }

        public GameObject Find(string path) { return GameObject.Find(path); }

        /// <summary>Waits for the object at path, then clicks it as the host does.</summary>
        public void Click(string path)
        {
            Until(() => Find(path) != null, what: path);
            Host.Program.Click(Find(path));
        }

        public string Text(string path) { var go = Find(path); return go == null ? null : go.GetComponent<Text>().text; }

        public const float Net = 300; // game seconds to wait for an answer: frames run fast, the server answers in real time

        /// <summary>Waits for the object at path, lets its view start, and clicks it.</summary>
        public void Tap(string path)
        {
            Until(() => Find(path) != null, Net, path);
            Wait(0.1f);
            Host.Program.Click(Find(path));
        }

        /// <summary>Waits until the object shows this text (texts may follow an answer or a view's start).</summary>
        public void See(string path, string text)
        {
            Until(() => Text(path) == text, Net, path + " showing " + text + " (it shows " + Text(path) + ")");
        }

        /// <summary>Plays as a guest from the login view and waits for Home with its first page.</summary>
        public Game PlayToHome()
        {
            Tap("Root/Canvas/LoginView/playBtn");
            Until(() => Find("Root/Canvas/HomeCommonView/SubPageView/IncubatorView") != null, Net, "home");
            return this;
        }

        /// <summary>Goes offline and plays again, so that the client reloads the player's record from the server.</summary>
        public void LogInAgain()
        {
            ((MVCSContext)Context.firstContext).dispatcher.Dispatch(Beast.Common.GlobalEvent.OffLine);
            Tap("Root/Canvas/LoginView/playBtn");
            Until(() => Find("Root/Canvas/HomeCommonView/SubPageView") != null, Net, "home again"); // on the page last shown
        }

        /// <summary>The signed-in player's record on the server.</summary>
        public Player Me() { return Server.Find(PlayerPrefs.GetString("token")); }

        /// <summary>A binding of the app's first context (the global models and services).</summary>
        public static T Get<T>() { return ((MVCSContext)Context.firstContext).injectionBinder.GetInstance<T>(); }

        public void Dispose()
        {
            Server.Stop();
            Engine.Reset();
        }
    }
}
