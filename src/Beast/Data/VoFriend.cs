 /*
  * Friend record with a profile, Facebook id, arena data, points, a cooldown end string, friend
  * tasks and an arena hero team. Both task classes hold an id, a task id and a bool status, and
  * only DataFriendTask adds progress.
  */
 using System.Collections.Generic;
namespace Beast.Data
{
    public class VoFriend : AbstractPropUser
    {
        public VoUserProfile profile;
        public string facebookId;
        public VoUserArena arena;
        public int friendPoints;
        public string cdEndAt;
        public List<DataFriendTask> friendTask;
        public List<VoUserHeroSlot> arenaHeroTeam;
    }
    public class DataFriendTask
    {
        public int id;
        public int taskId;
        public int progress;
        public bool status;
    }

    public class DataFriendTaskReward
    {
        public int id;
        public int taskId;
        public bool status;
    }
}
