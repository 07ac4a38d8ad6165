/*
 * BATTLE counts as within every group. Oppoent swaps SELF and OPPONNTE_ROBOT, maps BATTLE to
 * itself and throws for any other group.
 */
using System;
using Beast.Data;

namespace Beast.Battle
{
	public partial class GroupUtils
	{
		public GroupUtils ()
		{
		}

		public static bool WithIn(int groupA,int groupB){
			if (groupA == BATTLE || groupB == BATTLE) {
				return true;
			}

			return groupA == groupB;
		}

		public static int Oppoent(int group){
			if (group == SELF) {
				return OPPONNTE_ROBOT;
			}

			if (group == OPPONNTE_ROBOT) {
				return SELF;
			}

			if (group == BATTLE) {
				return group;
			}

			throw new Exception ("Invalid Value");
		}
	}
}
