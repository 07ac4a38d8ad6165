/*
 * Command that has the inbox model post the ids of all mails whose status is 1; it uses no event
 * data.
 */
using Beast.MVC;
using strange.extensions.signal.impl;
using System;
using UnityEngine;
using Object = System.Object;

namespace Beast.Inbox
{
    public class SetUnreadCmd : Command
    {
        [Inject]
        public InboxModel model { get; set; }

        public override void Execute()
        {
            model.SetUnread();
        }
    }
}
