/*
 * Handles an equipment-change event. An equipmentId of zero or below calls the slot-only Change,
 * which empties the slot, and a positive id puts that equipment into the slot.
 */
using Beast.MVC;

namespace Beast.Arena{
	public class ArenaChangeEquipmentCmd : Command{
		[Inject]
		public ArenaEquipmentModel model{ get; set; }
		public override void Execute ()
		{
			ChangeEquipmentData data=evt.data as ChangeEquipmentData;
			if(data.equipmentId<=0)
			   model.Change(data.pos);
			else
				model.Change(data.pos,data.equipmentId);
		}
	}
}
