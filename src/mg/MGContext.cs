/*
 * Context passed through the state machine, bundling the grid, actor, fsm and extra data, plus
 * small lookup helpers over plain lists.
 */
using System.Collections.Generic;
using ralvoria.fsm;

namespace mg {
    public class MGContext : IContext<MGState,MGContext,object> {
        public MGContext() {
            
        }

        public MGGrid grid {get;set;}

        public IMGActor<MGState> actor { get; set; }

        public IFsm<MGState, MGContext, object> fsm { get; set; }

        public object[] data { get; set; }
    }

    public static class HelperExtension {

        public static T Of<T>(this List<object> list) {
            // Returns the first element of type T; with none, null is cast, which gives null for
            // reference types.
            return (T)list.Find(x => x is T);
        }

        public static IMGCellAction Of(this List<IMGCellAction> list, int id) {
            return list.Find(x => x.id == id);    
        }
    }
}
