/*
 * Item record adding an amount and an item id to the shared base.
 */
namespace Beast.Data
{
	public class VoUserItem : AbstractPropUser
	{
		public int amount;
		public int itemId;
	}
}
