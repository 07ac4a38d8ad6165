/*
 * Arena record: score, rank and ranking ints, apm and feverApm floats, and a list of int fever
 * times.
 */
using System.Collections.Generic;

namespace Beast.Data
{
	public class VoUserArena
	{
        public int score;
		public int rank;
		public int ranking;
		public float apm;
		public float feverApm;
		public List<int> feverTimes;
	}
}
