/*
 * Base for lifecycle hooks: each subclass calls Apply from one Unity message. Persistent callbacks
 * run on every Apply. One-shot callbacks run on the first Apply, are cleared, and the component is
 * destroyed. Both are multicast delegates, so repeated Add or AddOnce calls accumulate.
 */
using System;
using UnityEngine;

namespace Beast.Triggers
{
    public abstract class TriggerBase : MonoBehaviour
    {
        protected Action callbackOnce;
        protected Action callback;

        public virtual TriggerBase AddOnce(Action callback)
        {
            this.callbackOnce += callback;
            return this;
        }
        public virtual TriggerBase Add(Action callback)
        {
            this.callback += callback;
            return this;
        }
        protected virtual void Apply()
        {
            // Persistent callbacks run before the one-shot ones.
            if (callback != null) callback();
            if (callbackOnce != null)
            {
                callbackOnce();
                // Cleared right away because Destroy takes effect only at the end of the frame; a
                // second Apply in that frame cannot rerun them.
                callbackOnce = null;

                Destroy(this);
            };
        }

        protected virtual void OnDestroy()
        {
            this.callbackOnce = null;
            this.callback = null;
        }
    }
}
