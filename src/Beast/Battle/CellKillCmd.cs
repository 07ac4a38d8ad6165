/*
 * Turns a batch of cleared cells into battle progress: attack power for the self player, target
 * progress from their values, a larger cellKillNum, and condition events for skills and buffs. One
 * BATTLE_CELL condition carries the batch size, then each cell's value is dispatched as its own
 * condition type with value 1.
 */
using System.Collections.Generic;
using System.Linq;
using Beast.MVC;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using Beast.Common;
using mg;

namespace Beast.Battle
{
	public class CellKillCmd:Command{
		[Inject] public TargetModel targetModel{ get; set; }

		[Inject] public AttackLimitModel limitModel{ get; set; }

		[Inject] public SelfPlayer selfPlayer{ get; set; }

		[Inject] public BattleModel battleModel{ get; set; }

		public override void Execute ()
		{
			var cells = evt.data as List<MGCell>;

			// Only cells the limit model accepts add attack power: values 2, 2, 8 with only 8
			// valid give power 1, yet cellKillNum still grows by 3.
			var count = limitModel.hasLitmit 
					? cells.FindAll(x=>limitModel.IsValid(x.value)).Count 
						: cells.Count;


			if (count > 0)
			{
				selfPlayer.CollectAttackPower (count);
			}

			if (targetModel.hasTarget)
			{
				targetModel.CollectCellTargets (cells.ConvertAll (x=>x.value));
			}

			battleModel.cellKillNum += cells.Count;

			dispatcher.Dispatch (CommonEvent.Condition,new ConditionData
				{
					from = selfPlayer.group,
					cond = ConditionType.BATTLE_CELL,
					value = cells.Count
				});

			cells.ForEach (x => dispatcher.Dispatch (CommonEvent.Condition,new ConditionData
				{
					from = selfPlayer.group,
					cond = x.value,
					value = 1
				}));
		}
	}
}
