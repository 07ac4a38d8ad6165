/*
 * Unlocks the equipment slot whose position arrives as the event payload, but only after
 * UnlockSlotVerify passes. Otherwise it dispatches an OK notification asking for more gems, with
 * an empty callback.
 */
using UnityEngine;
using Beast.MVC;
using Beast.Common;

namespace Beast.Arena{
	public class UnlockEquipmentSlotCmd : Command {
		[Inject]
		public ArenaEquipmentModel model{ get; set; }
		public override void Execute ()
		{
			int pos=(int)evt.data;
			if(model.UnlockSlotVerify(pos))
			   model.UnlockSlot(pos);
			else{
				Debug.LogWarning("Gems not enough!");
				var body=new NSBody();
				body.style=NSStyle.OK;
				body.content="Need more gems!";
				body.callback=(s)=>{};
				dispatcher.Dispatch(GlobalEvent.Notification,body);
			}
		}
	}
}
