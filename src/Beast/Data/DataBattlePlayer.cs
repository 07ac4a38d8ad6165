/*
 * Battle participant: a profile, an arena record and positioned heroes.
 */
using System.Collections.Generic;

namespace Beast.Data
{
	public class DataBattlePlayer
	{
		public VoUserProfile profile;
		public VoUserArena arena;
		public List<DataBattleHero> heroes;
	}
}
