/*
 * Translates the HTTP service's request-started event into a ShowLoading dispatch.
 */
using Beast.Common;
using Beast.MVC;
using UnityEngine;

namespace Beast.Common
{
    public class HttpServiceLoadingCmd : Command
    {
        public override void Execute()
        {
            dispatcher.Dispatch(GlobalEvent.ShowLoading);
        }
    }
}
