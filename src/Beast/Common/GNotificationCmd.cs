/*
 * Shows the global notification popup for a Notification event, accepting either a plain string or
 * a prepared NSBody.
 */
using Beast.Common;
using Beast.i18n;
using Beast.Managers;
using Beast.MVC;
using UnityEngine;

namespace Beast.Common
{
    public class GNotificationCmd : Command
    {
        NSBody simpleBody = new NSBody()
        {
            title = "Tips",
            style = NSStyle.Center | NSStyle.OK,
            callback = null
        };

        public override void Execute()
        {
            NSBody body;

            if (this.evt.data is string)
            {
                // Reuses the per-command default body, titled Tips with a centered OK style and no
                // callback, replacing only its content.
                body = simpleBody;
                body.content = this.evt.data as string;
            }
            else
            {
                body = (NSBody)this.evt.data;
            }
            PopupManager.Instance.Popup("UI/GlobalNotificationPopup")
                         .GetComponent<GlobalNotificationPopup>()
                         .Popup(body.title, body.content, body.style, body.callback);
        }
    }
}
