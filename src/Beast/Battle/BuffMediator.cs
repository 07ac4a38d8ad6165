/*
 * Relays buff events to BuffView. When a buff becomes valid, its looping visual is created; Effect
 * plays a one-shot visual; Remove recycles it; CellBuff flies an effect from a grid cell; GameOver
 * deactivates every child of the view. The same handlers are added in OnRegister and removed in
 * OnRemove. EffectData, declared alongside, is a plain data holder with no behaviour.
 */
using System.Collections.Generic;
using Beast.Data;
using Beast.MVC;
using mg;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Beast.Battle
{
	public class BuffMediator : Mediator
	{
		public BuffMediator ()
		{

		}

		[Inject]
		public BuffModel model { get; set; }

		[Inject]
		public GridModel gridModel { get; set; }

		[Inject]
		public BuffView view { get; set; }

		public override void OnRegister ()
		{
			base.OnRegister ();
			dispatcher.AddListener (BuffEvent.Valid, OnBuffValid);
			dispatcher.AddListener (BuffEvent.Effect, OnBuffEffect);
			dispatcher.AddListener (BuffEvent.Remove, OnBuffRemove);
			dispatcher.AddListener (BuffEvent.CellBuff, OnCellBuff);
			dispatcher.AddListener (GridEvent.Kill, OnGridKill);
			dispatcher.AddListener (GameEvent.GameOver, OnGameOver);
		}

		public override void OnRemove ()
		{
			base.OnRemove ();
			dispatcher.RemoveListener (BuffEvent.Valid, OnBuffValid);
			dispatcher.RemoveListener (BuffEvent.Effect, OnBuffEffect);
			dispatcher.RemoveListener (BuffEvent.Remove, OnBuffRemove);
			dispatcher.RemoveListener (BuffEvent.CellBuff, OnCellBuff);
			dispatcher.RemoveListener (GridEvent.Kill, OnGridKill);
			dispatcher.RemoveListener (GameEvent.GameOver, OnGameOver);
		}

		void OnGridKill (IEvent evt)
		{
			var gridarr = evt.data as List<MGCell>;
		}

		void OnGameOver ()
		{
			view.StopAll ();
		}

		void OnBuffRemove (IEvent evt)
		{
			view.Remove (evt.data as Data.Buff);
		}

		void OnCellBuff (IEvent evt)
		{
			// CellBuff data must be an object array holding the buff at index 0 and the cell at
			// index 1; the casts throw otherwise.
			object[] objs = (object[])evt.data;
			view.PlayCellBuffEffect ((Data.Buff)objs [0], (MGCell)objs [1]);
		}

		void OnBuffValid (IEvent evt)
		{
			// BuffModel.Valid dispatches this event just before the buff joins its valid list.
			view.Create (evt.data as Data.Buff);
		}

		void OnBuffEffect (IEvent evt)
		{
			view.Effect (evt.data as Data.Buff);
		}
	}

	public class EffectData
	{
		public int type;
		public int op;
		public float value;

		public string assetMain;
		public string assetFlight;
		public string assetEffect;

		/// <summary>
		/// 作用在玩家A身上
		/// </summary>
		/// <value>To group.</value>
		public int toGroup;

		/// <summary>
		/// 作用于玩家B
		/// </summary>
		/// <value>From group.</value>
		public int fromGroup;

		/// <summary>
		/// 作用点， 比如能量条满，依据作用点，找对应的英雄
		/// </summary>
		/// <value>The target.</value>
		public int target;
	}
}
