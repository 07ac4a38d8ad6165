/*
 * Team slot with a position and a hero; the profile view hides a slot whose hero is null.
 */
namespace Beast.Data
{
	public class VoUserHeroSlot : AbstractPropUser
    {
		public int pos;
		public VoUserHero hero;
	}
}
