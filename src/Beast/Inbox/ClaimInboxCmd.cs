/*
 * Command that claims one mail. The event data must be the mail id as a boxed int, or the cast
 * throws.
 */
using UnityEngine;
using Beast.MVC;
using strange.extensions.signal.impl;

namespace Beast.Inbox
{
    public class ClaimInboxCmd : Command
    {
        [Inject]
        public InboxModel model { get; set; }

        public override void Execute()
        {
            model.Claim((int)evt.data);
        }
    }
}
