/*
 * Loads the scene named by the event data. Reinforce and Incubator are added right away over the
 * current scene, while every other target goes through the Splash scene, with the real target and
 * its mode stored on GlobalModel first.
 */
using System;
using Beast.Common;
using Beast.MVC;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Beast.Common
{
    class SceneLoadCmd : Command
    {
        [Inject]
        public GlobalModel global { get; set; }

        [Inject]
        public PlayerPrefsHelper playerPrefsHelper { get; set; }

        public override void Execute()
        {
            string target = evt.data.ToString();
            switch (target)
            {
                case "Reinforce":
                case "Incubator":
                    SceneLoadImmediate(target, LoadSceneMode.Additive);
                    break;
                case "Battle":
                    // Battle replaces every open scene with Splash; other targets add Splash over
                    // the current ones.
                    SceneLoadInSplash(target, LoadSceneMode.Single, LoadSceneMode.Single);
                    break;
                default:
                    SceneLoadInSplash(target, LoadSceneMode.Single, LoadSceneMode.Additive);
                    break;
            }
        }

        void SceneLoadImmediate(string scene, LoadSceneMode mode)
        {
            SceneManager.LoadScene(scene, mode);
        }

        void SceneLoadInSplash(string scene, LoadSceneMode targetMode, LoadSceneMode splashMode)
        {
            // Clears any loading overlay and its counter before the switch.
            dispatcher.Dispatch(GlobalEvent.RemoveLoading);
            global.TargetScene = scene;
            global.LoadMode = targetMode;
            SceneManager.LoadScene("Splash", splashMode);
        }
    }
}
