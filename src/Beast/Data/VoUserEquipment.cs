/*
 * Equipment item adding level bounds, exp, a lock flag, upgrade state, remaining seconds and an
 * end time string.
 */
namespace Beast.Data
{
	public class VoUserEquipment : VoUserItem
	{
		public int maxLevel;
		public int level;
		public int exp;
		public bool locked;
		public int totalTps;
		public bool upgrading;
		public int secondsRemain;
		public string upgradeEndTime;
	}
}
