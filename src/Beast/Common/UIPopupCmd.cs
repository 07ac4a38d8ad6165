/*
 * Opens the popup whose resource path arrives as the event's string data, through PopupManager.
 */
using Beast.Common;
using Beast.Managers;
using Beast.MVC;
using UnityEngine;

namespace Beast.Common
{
	public class UIPopupCmd : Command
    {
        public UIPopupCmd()
        {
            
        }
        
		public override void Execute ()
        {
            
            PopupManager.Instance.Popup ((string)evt.data);
        }
    }
}
