/*
 * Builds the MGGrid used in battle, either from a given value table or from a random 6 by 7 board.
 * Both Install overloads attach the shared MGLogic singleton, three actions that are given a
 * reference back to the grid, and seven helpers constructed with the grid, then call Reset with
 * the row count, column count and value map. The random overload draws indices into logic.produce
 * and redraws any value that would extend a run of the same value.
 */
using System.Collections.Generic;
using mg;
using UnityEngine;
using Beast.Utils;

namespace Beast.Battle{
	public class GridModel{
		private const int ROWS = 6;
		private const int COLS = 7;
		public MGGrid grid {get;protected set;}
		public GridModel(){
		}


		/// <summary>
		/// Reset always receives the fixed 6 rows and 7 columns, whatever the size of datas.
		/// </summary>
		public void Install(int [,] datas){
			grid = new MGGrid ();
			grid.logic = Singleton<MGLogic>.Instance;
			grid.actions.Add(new BombAction());
			grid.actions.Add(new TNTAction());
			grid.actions.Add(new CannonAction());
			grid.actions.ForEach(x=>x.grid = grid);
			grid.helpers.Add(new MGMatcher(grid));
			grid.helpers.Add(new MGSwapMatcher(grid));
			grid.helpers.Add(new MGProduce(grid));
			grid.helpers.Add(new MGAlign(grid));
			grid.helpers.Add(new MGChainBomb(grid));
			grid.helpers.Add(new MGCombine(grid));
			grid.helpers.Add(new MGBomb(grid));
			grid.Reset(ROWS, COLS,datas);
		}

		public void Install(){
			grid = new MGGrid ();
			MGLogic logic = Singleton<MGLogic>.Instance;

			var rows = ROWS;
			var cols = COLS;

			// dataMap holds the values from logic.produce themselves, while the run counters below
			// compare the drawn indices.
			int[,] dataMap = new int[rows,cols];

			int[] producer = logic.produce;

			int producerLen = producer.Length;

			// rsame is the longest run allowed before redrawing; with 2, no three equal values are
			// placed in a line.
			int rsame = 2;
			int lastProduceValue = 0;
			// This row run counter is not reset at the start of each row, so it carries over from
			// the last column of the previous row.
			int countOfSameValueOfProduceInRow = 0;

			Dictionary<int,int> columnSame = new Dictionary<int,int>();
			Dictionary<int,int> lastProduceValueOfEachColumn = new Dictionary<int ,int>();

			for (int i = 0; i < cols; i++) {
				columnSame.Add(i,0); // 第i列当前出现了多少次相同颜色了 初始化为0
				lastProduceValueOfEachColumn.Add(i,-1); // 第i列出现了第几种颜色 初始化为-1
			}

			for (int r = 0;r < rows; r++){
				for(int c = 0;c < cols; c++){

					int rvalue;
					int lastValueOfColumn = lastProduceValueOfEachColumn[c];
					int countOfColumn = columnSame[c];
					rvalue = Random.Range(0,producerLen);
					// Redraws while either run has reached rsame and the draw equals the last
					// value of the row or of the column; after drawing 1 at columns 0 and 1, the
					// row count is 2, so another 1 is redrawn.
					while((countOfColumn >= rsame || countOfSameValueOfProduceInRow >= rsame) && (lastProduceValue == rvalue || lastValueOfColumn == rvalue)){
						rvalue = Random.Range(0,producerLen);
					}

					dataMap[r,c] = producer[rvalue];

					// A repeat of the previous draw extends the run; any other value restarts it
					// at 1.
					countOfSameValueOfProduceInRow = lastProduceValue == rvalue ? countOfSameValueOfProduceInRow + 1 : 1;
					lastProduceValue = rvalue;
					countOfColumn = lastValueOfColumn == rvalue ? countOfColumn + 1 : 1;
					columnSame[c] = countOfColumn;
					lastProduceValueOfEachColumn[c] = rvalue;
				}
			}

			// The grid is assembled only after the value map is complete, because Reset takes the
			// finished map.
			grid = new MGGrid ();
			grid.logic = logic;
			grid.actions.Add(new BombAction());
			grid.actions.Add(new TNTAction());
			grid.actions.Add(new CannonAction());
			grid.actions.ForEach(x=>x.grid = grid);
			grid.helpers.Add(new MGMatcher(grid));
			grid.helpers.Add(new MGSwapMatcher(grid));
			grid.helpers.Add(new MGProduce(grid));
			grid.helpers.Add(new MGAlign(grid));
			grid.helpers.Add(new MGChainBomb(grid));
			grid.helpers.Add(new MGCombine(grid));
			grid.helpers.Add(new MGBomb(grid));
			grid.Reset(rows, cols,dataMap);
		}


	}
}
