/*
 * States of a match-grid state machine, each entered with a payload handed over by fsm.MoveTo.
 * Match runs the matcher on moved cells and goes to Combine when groups are found, or to Produce
 * otherwise. Bomb collects bomb groups and passes them to Kill along with the action cells. Kill
 * animates removal, chains further bombs wave by wave, then empties and kills the removed cells
 * and hands them to Align. Align animates the cells that move and re-enters Match, or goes to
 * Produce.
 */
using System;
using System.Collections.Generic;
using Beast.DS;

namespace mg{

public class KillBehaviourOld : MGBaseBehaviour{
	
	public KillBehaviourOld():base(MGState.Kill){}

	public override void Enter(MGContext cnx, object data = null){

		base.Enter(cnx, data);

		// The payload is a list whose item 0 holds the groups to remove and whose optional item 1
		// holds cells that have already bombed.
		var list = data as List<object>;
		
		var groups = list[0] as List<List<MGCell>>;

		if(Listf.IsNotEmpty(groups)){
			
			// removeCells gathers every cell removed in this state, starting from the flattened
			// groups.
			var removeCells = Listf.Flatten(groups);
			var bombItems = groups;
	
			var bombed = list.Count > 1 ? list[1] as List<MGCell> : new List<MGCell>();

			Action loop = null;

			// Each pass picks the action cells of the last wave that have not bombed yet and asks
			// the chain-bomb helper what they hit. A non-empty new wave is animated with loop as
			// its callback; otherwise the state finishes.
			loop = ()=>{

				var bombCells = bombItems.FindAll2((MGCell a)=>{
						return grid.logic.actions.ContainsKey(a.value) && !bombed.Contains(a);
				});

				//	调用爆炸 触发方法
				//	比如显示 清理效果等
				bombItems = helpers.Of<IMGChainBomb>().Excute(bombCells);
				//	要处理的项数
				//	要过滤的集合
				for (var i = bombItems.Count - 1; i>=0; i--) {
					// Cells already in removeCells are dropped so that none is removed twice.
					// Iterating backwards keeps the earlier indexes valid across RemoveAt.
					for (var j = bombItems[i].Count - 1; j>=0 ;j--) {
						//	如果 bombItems[i][j]在消除列表里的话
						//	它在 一个要执行 舞台动画的列表里
						//	由于它被执行了 所以需要从列表里移除掉
						if(removeCells.Contains(bombItems[i][j])) bombItems[i].RemoveAt(j);
					}

					if(bombItems[i].Count == 0) {
						bombItems.RemoveAt(i);
						// bombCells is trimmed at the same index, which treats the two lists as
						// parallel.
						bombCells.RemoveAt(i);
					}
				}
					
				if(Listf.IsNotEmpty(bombItems)){
					
					var items = Listf.Flatten(bombItems);
					removeCells.AddRange(items);

					grid.Work(items);
					bombed.AddRange(bombCells);

					actor.Act(state, bombItems, bombCells, loop);
				}else {
					// To finish, every removed cell is set to the empty value. Those not already
					// killed are then completed, killed and passed to Align.
					removeCells.ForEach((MGCell a)=>{a.value = grid.logic.empty;});

					removeCells = removeCells.FindAll((MGCell a)=>{return !grid.IsKill(a);});

					grid.Complete(removeCells);
					grid.Kill(removeCells);

					fsm.MoveTo(MGState.Align, removeCells);
				} 
			};

			//	这个里面每一个项都必须解放
			if(Listf.IsNotEmpty(groups)){
				// On the first wave bombItems is still groups. Every group is marked working and
				// animated, and only then does loop look for chained bombs.
				groups.ForEach((List<MGCell> cells)=>{grid.Work(cells);});
				var bombCells = bombItems.FindAll2((MGCell a)=>{return grid.logic.actions.ContainsKey(a.value);});

				actor.Act(state, groups, bombCells, ()=>{
					loop();
				});
			}
			else 
				fsm.MoveTo(MGState.Align, null);

		}else {
			fsm.MoveTo(MGState.Align, null);
		}
		
	}
}

public class AlignBehaviour:MGBaseBehaviour{
	public AlignBehaviour():base(MGState.Align){}
	
	public override void Enter(MGContext cnx, object data = null){
		
		base.Enter(cnx);
		
		var cells = data as List<MGCell>;
		
		// Killed cells are the ones to regenerate. The align helper's result, minus any killed
		// cells, is what moves.
		if(Listf.IsNotEmpty(cells)){

			//	要生成的
			var removeCells = cells.FindAll((MGCell a)=>{return grid.IsKill(a);});
			
			//	要移动的
			var alignCells = helpers.Of<IMGAlign>().Excute(cells).FindAll((MGCell a)=>{return !grid.IsKill(a);});
			
			if(Listf.IsNotEmpty(alignCells)){
				//	要移动的和要生成的都执行（enableList) workList
				
				
				//	被计算过的
				//	移动或者生成的元素被激活
				grid.Work(alignCells);
				// Both sets are marked working before the animation and completed in its callback,
				// before Match runs on the moved cells.
				grid.Work(removeCells);

				//	如果动画播放完成 , alignCells作为complete 的参数
				actor.Act(MGState.Align, alignCells, ()=>{
					//	要移动的和要生成的都执行（完成）completeList.remove()
					grid.Complete(alignCells);
					grid.Complete(removeCells);

					fsm.MoveTo(MGState.Match, alignCells);
				});

			}else if(Listf.IsNotEmpty(removeCells)){
				
				// When nothing moves but there are cells to refill, the state goes straight to
				// Produce.
				fsm.MoveTo(MGState.Produce, removeCells);
			}
		}else {
			fsm.MoveTo(MGState.Produce, null);
		}
	}
}

public class MatchBehaviour:MGBaseBehaviour{
	
	public MatchBehaviour():base(MGState.Match){}
	
	public override void Enter(MGContext cnx, object data = null){
		
		base.Enter(cnx);

		var cells = data as List<MGCell>;

		if(Listf.IsNotEmpty(cells)){

			var groups = helpers.Of<IMGMatcher>().Excute(cells);
			
			if(Listf.IsNotEmpty(groups)){
				
				fsm.MoveTo(MGState.Combine, groups);
			}else {
				
				fsm.MoveTo(MGState.Produce, null);
			}
		}else {
			
			fsm.MoveTo(MGState.Produce, null);
		}
	}
}

public class BombBehaviour:MGBaseBehaviour{
	
	public BombBehaviour():base(MGState.Bomb){}
	
	public override void Enter(MGContext cnx, object data = null){

		base.Enter(cnx);
		
		var cells = data as List<MGCell>;
		
		if(Listf.IsNotEmpty(cells)){

			// Action cells have a value with an entry in the logic's actions table. They are
			// passed to Kill as already bombed, so its loop does not chain them again.
			var action = cells.FindAll((MGCell a)=>{return grid.logic.actions.ContainsKey(a.value);});

			var bombItems = helpers.Of<IMGBomb>().Excute(cells);
			
			if(Listf.IsNotEmpty(bombItems)){
				
				fsm.MoveTo(MGState.Kill, new List<object>(){bombItems, action});
			}else {
				
				fsm.MoveTo(MGState.Produce, null);
			}
		}else {
			
			fsm.MoveTo(MGState.Produce, null);
		}
	}
}

}
