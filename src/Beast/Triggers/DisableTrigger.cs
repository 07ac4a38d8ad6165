/*
 * Runs the attached callbacks each time the component or its object is disabled.
 */
using UnityEngine;

namespace Beast.Triggers
{
    public class DisableTrigger : TriggerBase
    {

        private void OnDisable()
        {
            Apply();
        }
    }
}
