/*
 * Plain data holder with public fields and no behavior; hero stays null until something assigns
 * it.
 */
using Beast.Data;

namespace Beast.Friends
{
    public class DataFriendHeroItemRender
    {
        public int id;
        public string facebookId;
        public VoUserHero hero;
        public string photo;
        public string name;
        public int point;
        public int level;
        public string endAt;
    }
}
