/*
 * Shard shop entry: place, times and item id.
 */
namespace Beast.Data
{
	public class VoUserShopShard : AbstractPropUser
	{
		public int place;
		public int times;
		public int itemId;
	}
}
