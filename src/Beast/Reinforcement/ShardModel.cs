/*
 * Tracks the selected shard by item id and looks it up in the user's shards on every read.
 */
using Beast.Common;
using Beast.Data;
using Beast.MVC;

namespace Beast.Reinforcement {
  public class ShardModel : Model {

    [Inject]
    public UserModel user { get; set; }

    public int SelectedShardItemId { get; set; }

    public VoUserHeroShard SelectedShard { get { return user.shards.ItemIdOf( SelectedShardItemId); } }
  }
}
