/*
 * Incubator item with level, status, energy level and an end time string.
 */
namespace Beast.Data
{
	public class VoUserIncubator : VoUserItem
	{
		public int level;
		public int status;
		public int energyLevel;
		public string endAt;
	}
}
