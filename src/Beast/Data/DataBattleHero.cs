/*
 * Pairs a position with a user hero for battle data.
 */
namespace Beast.Data
{

    public class DataBattleHero
    {
        public int pos;
        public VoUserHero hero;
    }
}
