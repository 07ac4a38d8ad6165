/*
 * Leaderboard row: uid, ranking, level, name and score, plus Facebook id, name and avatar strings.
 */
namespace Beast.Data
{
    public class VoRankData
    {
        public int uid;
        public int ranking;
        public int level;
        public string name;
        public int score;
        public string facebookId;
        public string facebookName;
        public string facebookAvatr;
    }
}
