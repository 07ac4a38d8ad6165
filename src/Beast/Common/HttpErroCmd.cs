/*
 * Reports a network failure by dispatching the localized popup.failure.network text as a
 * notification.
 */
using Beast.Common;
using Beast.MVC;
using UnityEngine;
using Beast.i18n;

namespace Beast.Common
{
    public class HttpErroCmd : Command
	{
		public override void Execute()
		{
            dispatcher.Dispatch(GlobalEvent.Notification, "popup.failure.network".i18n());
		}
	}
}
