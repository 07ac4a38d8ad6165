/*
 * Extends the MVCS context so that objects deriving from View get OnRegister after the base
 * context registers them and OnRemove after it removes them; other objects go through the base
 * steps unchanged.
 */
using UnityEngine;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.impl;
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.api;

namespace Beast.MVC {
	public class Context : MVCSContext {
		public Context() : base() {}
		public Context(MonoBehaviour view) : base(view) {}
		public Context(MonoBehaviour view, ContextStartupFlags flags) : base(view, flags) {}
		public Context(MonoBehaviour view, bool autoMapping) : base(view, autoMapping) {}
		public override void AddView(object view) {
			base.AddView(view);
			// The as cast yields null for objects that are not View, so those skip the hook.
			View mview = view as View;
			if(mview) mview.OnRegister();
		}
		public override void RemoveView(object view) {
			base.RemoveView(view);
			// Same cast as in AddView, so only View objects get OnRemove.
			View mview = view as View;
			if(mview) mview.OnRemove();
		}
		
	}
}
