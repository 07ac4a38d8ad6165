/*
 * Starts a revenge when the user holds at least costNum of the costId item, by calling
 * ArenaModel.Revenge. Otherwise it dispatches a "Not enough" notification that names Gem for cost
 * id 2 and Coin for any other id.
 */
using Beast.MVC;
using Beast.Common;
using Beast.Arena;

namespace Beast.Revenge {
    public class DataRevenge {
        public int revangeId;
        public int costId;
        public int costNum;
    }

    public class RevengeCmd : Command {
        [Inject]
        public UserModel user { get; set; }
        [Inject]
        public ArenaModel arenaModel { get; set; }
        public override void Execute() {
            DataRevenge data = evt.data as DataRevenge;
            if (user.properties.ItemIdOf(data.costId).amount >= data.costNum) {
                arenaModel.Revenge(data.revangeId);
            } else {
                string msg = string.Format("Not enough {0}.", data.costId == 2 ? "Gem" : "Coin");
                dispatcher.Dispatch(GlobalEvent.Notification, msg);
            }
        }
    }
}
