/*
 * Loading scene context that adds no bindings of its own beyond the base ones. LoadingModel holds
 * the open-request counter.
 */
using Beast.Common;
using Beast.MVC;
using UnityEngine;

namespace Beast.Loading {
    public class LoadingContext : Context {
		public LoadingContext(MonoBehaviour view):base(view){
        }
		protected override void mapBindings() {
			base.mapBindings();
		}
    }

    public class LoadingModel : Model
    {
		public int counter { get; set; }
    }
}
