/*
 * Heart shop record: a times count and a shop heart id.
 */
namespace Beast.Data
{
	public class VoUserHeartShop : AbstractPropUser
	{
		public int times;
		public int shopHeartId;
	}
}
