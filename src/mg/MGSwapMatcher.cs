/*
 * Works exactly like the base matcher; SwapBehaviour asks for it through its swap-matcher
 * interface.
 */
using System.Collections.Generic;

namespace mg
{
	public class MGSwapMatcher : MGMatcher, IMGSwapMatcher
	{
		public MGSwapMatcher (MGGrid grid) : base (grid) { }

		public override List<List<MGCell>> Excute (List<MGCell> cells) {
			return base.Excute (cells);
		}
	}
}
