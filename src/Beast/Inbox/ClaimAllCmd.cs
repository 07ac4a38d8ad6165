/*
 * Command that asks the inbox model to claim every claimable mail; it uses no event data.
 */
using UnityEngine;
using Beast.MVC;
using strange.extensions.signal.impl;

namespace Beast.Inbox
{
    public class ClaimAllCmd : Command
    {
        [Inject]
        public InboxModel model { get; set; }

        public override void Execute()
        {
            model.ClaimAll();
        }
    }
}
