/*
 * Unboxes the event data as an int and hands it to FriendModel.ClaimMileStonesReward, which sends
 * the request and handles the response.
 */
using Beast.MVC;
using LitJson;
using UnityEngine;
using Facebook.Unity;
using Beast.Common;
using Beast.Data;

namespace Beast.Friends
{
    public class ClaimMileStonesRewardCmd : Beast.MVC.Command
    {
        [Inject] public FriendModel model { get; set; }

        public override void Execute()
        {
            model.ClaimMileStonesReward((int)evt.data);
        }
    }
}
