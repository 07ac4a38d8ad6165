/*
 * Owned hero item: level bounds, evolve count, star, hp, atk, exp and an int array of skills.
 */
namespace Beast.Data
{
	public class VoUserHero : VoUserItem
    {
		public int level;
		public int maxLevel;
		public int evolveCount;
		public int star;
		public int hp;
		public int atk;
		public int exp;
		public int[] skills;
	}
}
