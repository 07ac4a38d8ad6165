/*
 * Runs the persistent callbacks on every physics step.
 */
using UnityEngine;

namespace Beast.Triggers
{
    public class FixedUpdateTrigger : TriggerBase
    {
        private void FixedUpdate()
        {
            Apply();
        }
    }
}
