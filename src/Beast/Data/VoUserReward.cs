/*
 * Reward record: a rank and an int status.
 */
namespace Beast.Data
{
    public class VoUserReward : AbstractPropUser
    {
        public int rank;
        public int status;
    }
}
