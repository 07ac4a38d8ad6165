/*
 * Pairs a user item with a grade for the material list cell.
 */
using Beast.Data;

namespace Beast.Home
{
	public class ItemMaterialData
	{
		public VoUserItem item;

		public int grade;
	}
}
