/*
 * Holds the fixed rules of the piece set as lookup tables built once in the constructor. The
 * tables record which values exist, which can be dragged, which trigger actions, which match, how
 * many make a group, what a group turns into and which values refill cells. The query methods read
 * these tables, so a value missing from a table counts as not matching, not combinable or invalid.
 * Produce is the only method that draws a random value.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Beast.DS;
namespace mg
{
	public class MGLogic : IMGLogic
	{
		/// <summary>
		/// Each piece is a distinct single bit, so none equals empty (0) or nil (-1).
		/// </summary>
		public const int red = 0b000000010;
		public const int green = 0b000000100;
		public const int blue = 0b000001000;
		public const int yellow = 0b000010000;
		public const int bomb = 0b000100000;
		public const int tnt = 0b001000000;
		public const int cannon = 0b010000000;
		public const int green2 = 0b100000000;
		public const int blue2 = 0b1000000000;
		public const int yellow2 = 0b10000000000;
		public const int BOMB = bomb, TNT = tnt, CANNON = cannon;

		/// <summary>
		/// These are the values of the actions table, keyed by the three special pieces.
		/// </summary>
		const int BOMB_ACTION = 1;
		const int TNT_ACTION = 2;
		const int CANNON_ACTION = 3;

		Random rnd = new Random ();
		public MGLogic () {
			nil = -1;
			empty = 0;
			all = new int[] {
				red,
				green,
				blue,
				yellow,
				bomb,
				tnt,
				cannon,
				green2,
				blue2,
				yellow2
			};
			// Drags shares the same array as all, so every defined value can be dragged.
			drags = all;
			actions = new Dictionary<int, int> () {
				{ bomb, BOMB_ACTION },
				{ tnt, TNT_ACTION },
				{ cannon, CANNON_ACTION }
			};

			similar = new Dictionary<int, int[]> () {
				{ red, new int[] { red } },
				{ green, new int[] { green, green2 } },
				{ green2, new int[] { green, green2 } },
				{ blue, new int[] { blue, blue2 } },
				{ blue2, new int[] { blue, blue2 } },
				{ yellow, new int[] { yellow, yellow2 } },
				{ yellow2, new int[] { yellow, yellow2 } },
			};

			match = new Dictionary<int, int[]> () {
				{ red, new int[] { red } },
				{ green, new int[] { green, green2 } },
				{ blue, new int[] { blue, blue2 } },
				{ yellow, new int[] { yellow, yellow2 } },
				{ green2, new int[] { green, green2 } },
				{ blue2, new int[] { blue, blue2 } },
				{ yellow2, new int[] { yellow, yellow2 } }
			};

			// The special pieces need a group of only 1; the other seven values need 3.
			matchGroupSize = new Dictionary<int, int> () {
				{ red, 3 },
				{ green, 3 },
				{ blue, 3 },
				{ yellow, 3 },
				{ bomb, 1 },
				{ tnt, 1 },
				{ cannon, 1 },
				{ green2, 3 },
				{ blue2, 3 },
				{ yellow2, 3 }
			};

			// Entries 0 to 3 are nil, so only an index of 4 or more yields a special piece;
			// callers clamp indexes past 6 to the last entry.
			combine = new Dictionary<int, int[]> () {
				{ red, new int[] { nil, nil, nil, nil, bomb, tnt, cannon } },
				{ green, new int[] { nil, nil, nil, nil, bomb, tnt, cannon } },
				{ blue, new int[] { nil, nil, nil, nil, bomb, tnt, cannon } },
				{ yellow, new int[] { nil, nil, nil, nil, bomb, tnt, cannon } },
				{ green2, new int[] { nil, nil, nil, nil, bomb, tnt, cannon } },
				{ blue2, new int[] { nil, nil, nil, nil, bomb, tnt, cannon } },
				{ yellow2, new int[] { nil, nil, nil, nil, bomb, tnt, cannon } }
			};

			// Only these four values are drawn for refilled cells.
			produce = new int[] { red, green, blue, yellow };
		}

		public int nil { get; private set; }
		public Dictionary<int, int[]> similar { get; private set; }
		public int empty { get; private set; }
		public int[] all { get; private set; }
		public Dictionary<int, int[]> match { get; private set; }
		public Dictionary<int, Dictionary<int, int>> matchedTransfrom { get; private set; }
		public Dictionary<int, int[]> combine { get; private set; }
		public Dictionary<int, int> matchGroupSize { get; private set; }
		public int[] produce { get; private set; }
		public int[] drags { get; private set; }
		public Dictionary<int, int> actions { get; private set; }

		public bool IsValid (int a) {
			return all.Contains (a);
		}

		public bool IsNil (int a) {
			return a == nil;
		}

		public bool IsEmpty (int a) {
			return a == empty;
		}

		public bool Similar (int a, int b) {
			return similar.ContainsKey (a) && similar[a].Contains (b);
		}

		public bool Producable (int a) {
			return produce.Contains (a);
		}

		public int Produce () {
			var count = produce.Length;
			// Uniform pick: Next(4) returns 0 to 3.
			return produce[rnd.Next (count)];
		}

		public bool Combinable (int a) {
			return combine.ContainsKey (a);
		}

		public int Combine (int a, int count) {
			if (Combinable (a)) {
				var idx = count - 1;
				var transfroms = combine[a];
				var lastIdx = transfroms.Length - 1;
				// A count of 1 reads entry 0, a count of 0 or less returns nil, and a count of 10
				// clamps to the last entry, which is cannon in these tables.
				return idx >= 0 ? transfroms[idx <= lastIdx ? idx : lastIdx] : nil;
			} else return nil;
		}

		public bool Matchable (int a) {
			return match.ContainsKey (a);
		}

		public bool Match (int a, int b) {
			return match.ContainsKey (a) ? match[a].Contains (b) : false;
		}

		/// <summary>
		/// True once count reaches the required size: 3 reds pass and 2 fail; an unknown value
		/// always fails.
		/// </summary>
		public bool MatchGroupValid (int a, int count) {
			return matchGroupSize.ContainsKey (a) ? matchGroupSize[a] <= count : false;
		}
	}
}
