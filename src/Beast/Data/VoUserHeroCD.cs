/*
 * Hero cooldown record: a hero id and an end time string.
 */
namespace Beast.Data
{
	public class VoUserHeroCD : AbstractPropUser
	{
		public int heroId;
		public string endAt;
	}
}
