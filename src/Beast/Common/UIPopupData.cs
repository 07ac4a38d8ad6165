/*
 * Pairs a popup id string with an Action callback.
 */
using System;

namespace Beast.Common {
	public struct UIPopupData
	{
		public string id;
		public Action callback;
	}
}
