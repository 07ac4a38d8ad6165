/*
 * Signal carrying GameTimer's count of 100 ms ticks.
 */
using strange.extensions.signal.impl;

namespace Beast.Battle
{
	/// <summary>
	///战斗中的毫秒信号
	/// </summary>
	public class MinisecondSignal:Signal<int>
	{
		public MinisecondSignal ()
		{
		}
	}
}
