/*
 * Loads the Loading scene only for the first pending request, then counts it; e.g. two overlapping
 * requests raise the counter to 2 but load the scene once.
 */
using Beast.MVC;
using UnityEngine;

namespace Beast.Common
{
    public class ShowLoadingCmd : Command
    {
        [Inject]
        public GlobalModel model { get; set; }

        public override void Execute()
        {
            if (model.LoadingCounter == 0)
                dispatcher.Dispatch(GlobalEvent.LoadScene, "Loading");
            model.LoadingCounter++;
        }
    }
}
