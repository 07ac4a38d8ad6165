/*
 * Decrements the shared loading counter and dispatches RemoveLoading once it reaches zero or
 * below; e.g. two pending requests need two calls.
 */
using Beast.Common;
using Beast.MVC;
using UnityEngine;

namespace Beast.Common
{
    public class HideLoadingCmd : Command
    {
        [Inject]
        public GlobalModel model { get; set; }

        public override void Execute()
        {
            model.LoadingCounter--;
            if (model.LoadingCounter <= 0)
                dispatcher.Dispatch(GlobalEvent.RemoveLoading);
        }
    }
}
