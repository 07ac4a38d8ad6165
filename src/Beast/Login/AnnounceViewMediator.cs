/*
 * Mediator for the announcement popup that only runs the base register and remove steps.
 */
using Beast.Common;
using Beast.Data;
using Beast.MVC;
using Beast.Unity.UI;
using UnityEngine;

namespace Beast.Login {
	public class AnnounceViewMediator : Mediator {
		[Inject]
		public AnnouncementView view { get; set; }
		
		public override void OnRegister() {
            base.OnRegister();
		}

        public override void OnRemove() {
            base.OnRemove();
        }
    }
}
