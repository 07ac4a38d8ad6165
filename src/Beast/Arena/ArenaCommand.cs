/*
 * Event payloads that pair a team slot position with the hero or equipment id to place there.
 */
namespace Beast.Arena{
	public class ChangeHeroData{
		public int pos;
		public int heroId;
	}
	public class ChangeEquipmentData{
		public int pos;
		public int equipmentId;
	}
}
