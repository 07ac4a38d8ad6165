/*
 * Holds the resource path prefixes for battle equipment, cell, hero animation and skill assets.
 */
namespace Beast.Battle
{
	public class BattleRes
	{
		public const string EQUIPMENT = "Effects/Equipment/";
		public const string CELL = "Effects/Cell/";
		public const string HERO = "Animation/Hero/";
		public const string SKILL = "Effects/Skill/";

		public BattleRes()
		{
		}
	}
}
