/*
 * Drives the battle clock with two repeating UniRx timers, one per second and one per 100 ms,
 * bound to a BattleTimeManager GameObject. A tick does nothing unless the timer is running and
 * unpaused. The second tick advances battleModel.timeSpend and dispatches GameOverCmd once it
 * reaches timeFull; until then it dispatches per-second condition events. The fast tick publishes
 * its tick count through MinisecondSignal.
 */
using System;
using UniRx;
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using Beast.Common;

namespace Beast.Battle{
	/// <summary>
	/// 战斗用时器
	/// </summary>
	public class GameTimer:IDisposable{
		[Inject] public BattleModel battleModel{ get; set; }
		[Inject] public SecondSignal secondSignal{ get; set; }
		[Inject] public MinisecondSignal minisecondSignal{ get; set; }

		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set; }

		public GameTimer(){}

		public int seconds{ get; private set;}

		public int miniseconds{ get; private set;}

		public bool isRunning{ get; private set;}

		public bool isPaused{ get; private set;}

		public bool isTimeLock{ get; private set;}

		public void Start(){
			if (isRunning)
				throw new Exception("Is Running.");

			var go = new GameObject ("BattleTimeManager");

			// AddTo ties both subscriptions to the GameObject's lifetime. Stop only clears
			// isRunning, so later ticks are ignored, not unsubscribed.
			Observable.Timer (TimeSpan.FromSeconds(1))
			          .RepeatSafe ()
			          .Subscribe (OnSecond)
			          .AddTo (go);
			
			Observable.Timer (TimeSpan.FromMilliseconds(100))
			          .RepeatSafe ()
			          .Subscribe (OnMinisecond)
			          .AddTo (go);
			
			isRunning = true;
			miniseconds = seconds = 0;
		}

		void OnSecond(long a=0){
			if (!isRunning || isPaused)
				return;

			++seconds;

			// During a time lock, seconds keeps counting but the battle clock does not advance.
			if (!isTimeLock) battleModel.timeSpend++;

			secondSignal.Dispatch (seconds);

			if (battleModel.timeSpend >= battleModel.timeFull)
			{
				dispatcher.Dispatch(GameEvent.GameOverCmd);
			}
			else
			{
				dispatcher.Dispatch(CommonEvent.Condition,new ConditionData
					{
						from = GroupUtils.BATTLE,cond = ConditionType.BATTLE_SECOND,value = seconds
					});
				
				dispatcher.Dispatch(CommonEvent.Condition,new ConditionData
					{
						from = GroupUtils.BATTLE,cond = ConditionType.BATTLE_SECOND_AUTO,value = 1
					});
			}
		}
	
		void OnMinisecond(long a=0){
			if (!isRunning || isPaused)
				return;

			// Counts 100 ms ticks, so it reads 10 after one unpaused second.
			++miniseconds;
			minisecondSignal.Dispatch (miniseconds);
		}

		public void TimeLock(){
			isTimeLock = true;
		}

		public void ReleaseTimeLock(){
			isTimeLock = false;
		}

		public void Stop(){
			if (!isRunning) return;

			isRunning = false;
		}

		public void Pause(){
			if (isPaused) return;

			isPaused = true;
		}

		public void Resume(){
			if (!isPaused) return;

			isPaused = false;
		}

		public void Dispose(){
			Stop ();
		}
	}
}
