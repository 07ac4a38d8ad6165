/*
 * Arena win and lose counts plus a win rate stored as a fraction.
 */
namespace Beast.Data
{
	public class VoUserCareer
	{
		public int arenaWinCount;
		public int arenaLoseCount;
		public float arenaWinRate;
	}
}
