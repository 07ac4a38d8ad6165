/*
 * Runs the attached callbacks when the component is destroyed, before the base clears them.
 */
using UnityEngine;

namespace Beast.Triggers
{
    public class DestroyTrigger : TriggerBase
    {
        protected override void OnDestroy()
        {
            Apply();
            base.OnDestroy();
        }
    }
}
