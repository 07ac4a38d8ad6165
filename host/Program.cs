// The host does the Unity player's part, and no more: it hands the engine stand-in the scene table
// (scenes.txt, in the prefab format), loads the first scene, runs the frame loop at a steady pace
// and, between frames, runs typed commands from standard input or from a file (--script FILE):
//   tree [PATH]        the active objects under PATH (all roots without it), with their texts, toggles,
//                      progress bars and named sprites (a board cell: its value and place)
//   click PATH         clicks a Button, turns a Toggle on, or taps the object (pointer down, up, click)
//   type PATH TEXT     fills an InputField and ends the edit
//   drag PATH DX       a swipe of DX units across the object (begin drag, drag, end drag)
//   swipe PATH DIR     presses the mouse on the object as the camera shows it, drags it up, down, left
//                      or right by a twentieth of the screen and lets go (a board cell: a swap)
//   tap PATH           presses the mouse on the object and lets go (a board cell: a bomb, TNT or cannon)
//   wait SECONDS       lets the game run that long before the next command
//   quit
// PATH names active objects only, as `tree` shows them: NAME#N is the Nth active one of that name, from #2 on.
// An exception from a command's handlers is logged, as the player logs it, and the run goes on.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class Program
    {
        public const float FrameTime = 1f / 30f;

        public static int Main(string[] args)
        {
            var lines = new BlockingCollection<string>();
            var script = Array.IndexOf(args, "--script");
            var input = script >= 0 ? new StreamReader(args[script + 1]) : Console.In;
            new Thread(() =>
            {
                string line;
                while ((line = input.ReadLine()) != null) lines.Add(line);
                lines.Add("quit");
            }) { IsBackground = true }.Start();

            Start();
            float waitUntil = 0;
            while (true)
            {
                var frameStart = DateTime.UtcNow;
                if (Time.time >= waitUntil && lines.TryTake(out var line))
                {
                    if (line.Trim() == "quit") return 0;
                    try { waitUntil = Run(line, Console.Out); }
                    catch (Exception e) { Debug.LogException(e); }
                }
                Engine.Frame(FrameTime);
                var rest = TimeSpan.FromSeconds(FrameTime) - (DateTime.UtcNow - frameStart);
                if (rest > TimeSpan.Zero) Thread.Sleep(rest);
            }
        }

        /// <summary>Hands in the scene table and loads the first scene, as the player does at launch.</summary>
        public static void Start()
        {
            Engine.LoadScenes(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "scenes.txt")));
            SceneManager.LoadScene("GameStartup");
        }

        /// <summary>Runs one command; answers the game time until which the next one waits.</summary>
        public static float Run(string line, TextWriter output)
        {
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return 0;
            var arg = words.Length > 1 ? words[1] : null;
            switch (words[0])
            {
                case "tree":
                    var under = arg == null ? Engine.Roots : new[] { Find(arg) }.Where(x => x != null);
                    foreach (var go in under) Tree(go.transform, 0, output);
                    break;
                case "click":
                    Click(Find(arg, output));
                    break;
                case "type":
                    var field = Find(arg, output)?.GetComponent<InputField>();
                    if (field == null) break;
                    field.text = words.Length > 2 ? words[2] : "";
                    field.onEndEdit.Invoke(field.text);
                    break;
                case "swipe":
                case "tap":
                    var target = Find(arg, output);
                    if (target == null || Camera.main == null) break;
                    Input.mousePosition = Camera.main.WorldToScreenPoint(target.transform.position);
                    Input.SetMouseButton(0, true);
                    Engine.Frame(FrameTime);
                    if (words[0] == "swipe")
                    {
                        var d = Screen.height / 20f;
                        var dir = words.Length > 2 ? words[2] : "";
                        Input.mousePosition += dir == "up" ? new Vector3(0, d, 0) : dir == "down" ? new Vector3(0, -d, 0) : dir == "left" ? new Vector3(-d, 0, 0) : new Vector3(d, 0, 0);
                        Engine.Frame(FrameTime);
                    }
                    Input.SetMouseButton(0, false);
                    Engine.Frame(FrameTime);
                    break;
                case "drag":
                    Drag(Find(arg, output), float.Parse(words.Length > 2 ? words[2] : "0", System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "wait":
                    return Time.time + float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture);
                default:
                    output.WriteLine("unknown command: " + words[0]);
                    break;
            }
            return 0;
        }

        static GameObject Find(string path, TextWriter output)
        {
            var go = path == null ? null : Find(path);
            if (go == null) output.WriteLine("no active object at " + path);
            return go;
        }

        /// <summary>The active object at a path, as GameObject.Find reads it but through active objects only; NAME#N takes the Nth active one of that name.</summary>
        public static GameObject Find(string path)
        {
            var names = path.Trim('/').Split('/');
            foreach (var first in Named(Engine.Roots.SelectMany(g => All(g.transform)), names[0]))
            {
                var t = first;
                for (int i = 1; t != null && i < names.Length; i++) t = Named(Children(t), names[i]).FirstOrDefault();
                if (t != null) return t.gameObject;
            }
            return null;
        }

        static IEnumerable<Transform> Named(IEnumerable<Transform> all, string name)
        {
            var hash = name.LastIndexOf('#');
            var nth = hash > 0 && int.TryParse(name.Substring(hash + 1), out var n) ? n : 0;
            var same = all.Where(t => t.gameObject.activeInHierarchy && t.name == (nth > 0 ? name.Substring(0, hash) : name));
            return nth > 0 ? same.Skip(nth - 1).Take(1) : same;
        }

        static IEnumerable<Transform> Children(Transform t) => Enumerable.Range(0, t.childCount).Select(t.GetChild);

        static IEnumerable<Transform> All(Transform t) => new[] { t }.Concat(Children(t).SelectMany(All));

        /// <summary>What a tap on the object does in the player: the Button's click, the Toggle turned on, or a pointer click.</summary>
        public static void Click(GameObject go)
        {
            if (go == null) return;
            var button = go.GetComponent<Button>();
            var toggle = go.GetComponent<Toggle>();
            if (button != null) { if (button.enabled && button.interactable) button.onClick.Invoke(); }
            else if (toggle != null) toggle.isOn = true;
            else
            {
                var tap = new PointerEventData(EventSystem.current);
                ExecuteEvents.Execute(go, tap, ExecuteEvents.pointerDownHandler);
                ExecuteEvents.Execute(go, tap, ExecuteEvents.pointerUpHandler);
                ExecuteEvents.Execute(go, tap, ExecuteEvents.pointerClickHandler);
            }
        }

        /// <summary>A swipe across the object as the player's finger makes it: begin drag, drag, end drag.</summary>
        public static void Drag(GameObject go, float dx)
        {
            if (go == null) return;
            var data = new PointerEventData(EventSystem.current) { position = new Vector2(dx, 0) };
            ExecuteEvents.Execute(go, data, ExecuteEvents.beginDragHandler);
            ExecuteEvents.Execute(go, data, ExecuteEvents.dragHandler);
            ExecuteEvents.Execute(go, data, ExecuteEvents.endDragHandler);
        }

        static void Tree(Transform t, int depth, TextWriter output)
        {
            if (!t.gameObject.activeInHierarchy) return;
            var line = new StringBuilder(new string(' ', depth * 2)).Append(t.name);
            var nth = (t.parent == null ? Engine.Roots.Select(g => g.transform) : Children(t.parent)).Where(x => x.name == t.name && x.gameObject.activeInHierarchy).ToList().IndexOf(t) + 1;
            if (nth > 1) line.Append('#').Append(nth);
            var text = t.GetComponent<Text>();
            if (text != null && !string.IsNullOrEmpty(text.text)) line.Append(" \"").Append(text.text).Append('"');
            var toggle = t.GetComponent<Toggle>();
            if (toggle != null) line.Append(toggle.isOn ? " [on]" : " [off]");
            var bar = t.GetComponent<Beast.ProgressBar>();
            if (bar != null) line.Append(" [").Append(bar.Value.ToString("0.##", CultureInfo.InvariantCulture)).Append(']');
            var sprite = t.GetComponent<SpriteRenderer>();
            if (sprite != null && sprite.sprite != null)
                line.Append(" [").Append(sprite.sprite.name).Append(" at ").Append(t.localPosition.x.ToString("0.#", CultureInfo.InvariantCulture))
                    .Append(',').Append(t.localPosition.y.ToString("0.#", CultureInfo.InvariantCulture)).Append(']');
            output.WriteLine(line);
            for (int i = 0; i < t.childCount; i++) Tree(t.GetChild(i), depth + 1, output);
        }
    }
}
