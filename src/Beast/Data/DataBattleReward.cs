/*
 * Holds the reward read from a battle completion response: stars, streak, item awards, arena
 * state, account experience, and experience gained per hero.
 */
namespace Beast.Data
{
	using System.Collections.Generic;

	public class DataBattleReward
	{
		public int star;
		public int winningStreak;
		public List<VoUserItem> awards;
		public List<VoUserItem> friendAwards;
		public VoUserArena defenderArena;
		public int accountExp;
		// 冒险团等级
		public int accountLevel; 
		// 获得经验的英雄
		public List<VoExpHero> expHeroes;
	}

	public class VoExpHero
	{
		public int id;
		public int exp;
	}
}
