 /*
  * World record: world id, status, an end time string, its stages and invited friends.
  */
 using System.Collections.Generic;
namespace Beast.Data
{
    public class VoUserWorld : AbstractPropUser
    {
        public int worldId;
        public int status;
        public string endAt;
        public List<VoUserStage> stages;
        public List<DataInviteFriend> inviteFriends;
    }
}
