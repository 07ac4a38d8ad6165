/*
 * Player profile with uid, name, description, avatar and flag ids, rename count, level, exp, and
 * the heartUpdatedAt string read by the heart countdown.
 */
namespace Beast.Data
{
	public class VoUserProfile
	{
		public int uid;
		public string name;
		public string description;
		public int avatar;
		public int flag;
		public int renameCount;
		public int level;
		public int exp;
		public string heartUpdatedAt;
	}
}
