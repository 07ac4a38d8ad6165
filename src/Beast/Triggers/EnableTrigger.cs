/*
 * Runs the attached callbacks each time the component or its object is enabled.
 */
using UnityEngine;

namespace Beast.Triggers
{
    public class EnableTrigger : TriggerBase
    {

        private void OnEnable()
        {
            Apply();
        }
    }
}
