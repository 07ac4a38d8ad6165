/*
 * Translates the HTTP service's request-finished event into a HideLoading dispatch.
 */
using Beast.Common;
using Beast.MVC;
using UnityEngine;

namespace Beast.Common
{
    public class HttpServiceLoadedCmd : Command
    {
        public override void Execute()
        {
            dispatcher.Dispatch(GlobalEvent.HideLoading);
        }
    }
}
