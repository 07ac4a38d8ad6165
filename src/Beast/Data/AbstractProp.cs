/*
 * Common base for data records: an int id plus icon, image and name strings.
 */
namespace Beast.Data
{
	abstract public class AbstractProp
	{
		public string icon;
		public string image;
		public string name;
		public int id;
	}
}
