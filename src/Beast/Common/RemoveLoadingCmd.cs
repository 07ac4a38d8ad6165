/*
 * Zeroes the loading counter and unloads the Loading scene by its build index when that scene is
 * loaded.
 */
using Beast.Common;
using Beast.MVC;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Beast.Common
{
    public class RemoveLoadingCmd : Command
    {
        [Inject]
        public GlobalModel model { get; set; }

        public override void Execute()
        {
            model.LoadingCounter = 0;
            Scene scene = SceneManager.GetSceneByName("Loading");
            // GetSceneByName returns an invalid scene with index -1 when Loading is not loaded, so
            // the unload is skipped.
            if (scene.buildIndex > 0)
                SceneManager.UnloadScene(scene.buildIndex);
        }
    }
}
