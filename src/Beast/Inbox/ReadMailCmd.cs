/*
 * Command that has the model mark one mail as read. The event data must be the mail id as a boxed
 * int.
 */
using Beast.MVC;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Beast.Inbox
{
    public class ReadMailCmd : Command
    {
        [Inject]
        public InboxModel model { get; set; }

        public override void Execute()
        {
            model.Read((int)evt.data);
        }
    }
}
