using System;
using System.Collections.Generic;
using ralvoria.grid;

namespace mg
{
	public enum MGState { Exit, Move, Match, Swap, Kill, Combine, Align, Produce, Bomb, Transfrom }

	/// <summary>What plays the board's states (the battle's GridView); it calls back when done.</summary>
	public interface IMGActor<TState>
	{
		void Act (TState state, List<MGCell> cells, Action callback = null, MGCell head = null);
		void Act (TState state, List<List<MGCell>> cells2, Action callback = null);
		void Act (TState state, List<List<MGCell>> cells2, List<MGCell> bombs, Action callback = null);
	}

	public interface IMGLogic
	{
		int nil { get; }
		int empty { get; }
		int[] all { get; }
		int[] produce { get; }
		int[] drags { get; }
		Dictionary<int, int[]> similar { get; }
		Dictionary<int, int[]> match { get; }
		Dictionary<int, Dictionary<int, int>> matchedTransfrom { get; }
		Dictionary<int, int[]> combine { get; }
		Dictionary<int, int> matchGroupSize { get; }
		Dictionary<int, int> actions { get; }
		bool IsValid (int a);
		bool IsNil (int a);
		bool IsEmpty (int a);
		bool Similar (int a, int b);
		bool Producable (int a);
		int Produce ();
		bool Combinable (int a);
		int Combine (int a, int count);
		bool Matchable (int a);
		bool Match (int a, int b);
		bool MatchGroupValid (int a, int count);
	}

	public interface IMGCell : ICell<int>
	{
		IMGLogic logic { get; set; }
		int? transfrom { get; set; }
		void Transfrom ();
		bool IsDeleted ();
		bool IsValid ();
	}

	public interface IMGGrid : IGrid<MGCell, int>
	{
		IMGLogic logic { get; set; }
		List<object> helpers { get; }
		List<IMGCellAction> actions { get; }
	}

	public interface IMGCellAction
	{
		int id { get; }
		MGGrid grid { get; set; }
		List<MGCell> Excute (List<MGCell> cells);
		List<MGCell> Excute (MGCell cell);
	}

	public interface IMGAlign { List<MGCell> Excute (List<MGCell> cells); }
	public interface IMGBomb { List<List<MGCell>> Excute (List<MGCell> cells); }
	public interface IMGChainBomb { List<List<MGCell>> Excute (List<MGCell> bombs); }
	public interface IMGMatcher { List<List<MGCell>> Excute (List<MGCell> cells); }
	public interface IMGSwapMatcher { List<List<MGCell>> Excute (List<MGCell> cells); }
	public interface IMGProduce { List<MGCell> Excute (List<MGCell> cells); }
	public interface IMGCombine
	{
		List<MGCell> Excute (List<List<MGCell>> cells2);
		MGCell Excute (List<MGCell> cells);
	}
}
