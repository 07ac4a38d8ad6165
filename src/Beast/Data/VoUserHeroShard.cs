/*
 * Hero shard item that adds a combined count.
 */
namespace Beast.Data
{
	public class VoUserHeroShard : VoUserItem
	{
		public int combinedCount;
	}
}
