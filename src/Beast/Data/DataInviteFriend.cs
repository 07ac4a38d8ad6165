/*
 * Invite entry holding a Facebook id and an int status.
 */
namespace Beast.Data
{
    public class DataInviteFriend
    {
        public string facebookId;
        public int status;
    }
}
