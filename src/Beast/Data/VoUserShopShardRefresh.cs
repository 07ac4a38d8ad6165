/*
 * Shard shop refresh state: a times count and a refresh time string.
 */
namespace Beast.Data
{
	public class VoUserShopShardRefresh
	{
		public int times;
		public string refreshAt;
	}
}
