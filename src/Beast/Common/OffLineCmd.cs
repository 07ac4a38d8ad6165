/*
 * Returns the player to login: clears the battle state, disconnects the HTTP service, resets the
 * global model and dispatches LoadScene for Login, in that order.
 */
using Beast.Common;
using Beast.MVC;
using UnityEngine;

namespace Beast.Common
{
    public class OffLineCmd : Command
    {
        [Inject]
        public HttpService http { get; set; }
        [Inject]
        public GlobalModel globalModel { get; set; }
        [Inject]
		public BattleModel battleModel { get; set; }

        public override void Execute()
        {
            battleModel.Leave();
            http.Disconnect();
            globalModel.Reset();
            dispatcher.Dispatch(GlobalEvent.LoadScene, "Login");
        }
    }
}
