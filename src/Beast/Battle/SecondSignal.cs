/*
 * Signal carrying GameTimer's count of unpaused seconds.
 */
using strange.extensions.signal.impl;

namespace Beast.Battle
{
	/// <summary>
	/// 战斗的计时信号
	/// </summary>
	public class SecondSignal:Signal<int>
	{
		public SecondSignal ()
		{
		}
	}
}
