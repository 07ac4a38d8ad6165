/*
 * Equipment slot: position, int status and the equipment it holds.
 */
namespace Beast.Data
{
	public class VoUserEquipmentSlot : AbstractPropUser
	{
		public int pos;
		public int status;
		public VoUserEquipment equipment;
	}
}
