/*
 * Handles a hero-change event. A heroId of zero or below calls the slot-only Change, and a
 * positive id puts that hero into the slot.
 */
using UnityEngine;
using Beast.MVC;
using Beast.Common;

namespace Beast.Arena{
	public class ArenaChangeHeroCmd : Command{
		[Inject]
		public ArenaHeroModel model{ get; set; }
		public override void Execute ()
		{
			ChangeHeroData data=evt.data as ChangeHeroData;
			if(data.heroId<=0)
			   model.Change(data.pos);
			else
				model.Change(data.pos,data.heroId);
		}
	}
}
