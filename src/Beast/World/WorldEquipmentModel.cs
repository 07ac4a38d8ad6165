/*
 * Sends world-team equipment changes to the server as request 04003 with team type 2, then turns
 * the reply into a success or failure event. One overload sets an item in a slot; the other sends
 * no item id.
 */
using UnityEngine;
using Beast.MVC;
using strange.extensions.injector.api;
using LitJson;
using Beast.Common;

namespace Beast.World
{
    public class WorldEquipmentModel : HttpModel
    {
        [Inject]
        public UserModel user { get; set; }

        [Inject]
        public CfgService cfg { get; set; }

        public int selectedSlot = 0;

        const int WORLD_TYPE = 2;//世界2类

        public void Change(int pos, int id)
        {
            // pos is the slot and id is the equipment to place there; team_type tells the request
            // it is for the world team.
            WWWForm form = new WWWForm().Add("pos", pos).Add("equipment_id", id).Add("team_type", WORLD_TYPE);

            http.Post("04003", form).Success((JsonData res) => OnChangeEquipment(res));
        }

        public void Change(int pos)//替换为空时撤下装备
        {
            WWWForm form = new WWWForm().Add("pos", pos).Add("team_type", WORLD_TYPE);

            http.Post("04003", form).Success((JsonData res) => OnChangeEquipment(res));
        }

        /// <summary>
        /// Both overloads share this handler. A failure dispatches the failure event and then a
        /// notification.
        /// </summary>
        private void OnChangeEquipment(JsonData res)
        {
            if (Success(res))
            {
                dispatcher.Dispatch(WorldEvent.ChangeEquipmentSuccess);
            }
            else
            {
                dispatcher.Dispatch(WorldEvent.ChangeEquipmentFailed);
                dispatcher.Dispatch(GlobalEvent.Notification, "Change equipment failed.");
            }
        }
    }
}
