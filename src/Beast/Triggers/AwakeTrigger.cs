/*
 * Runs the attached callbacks in Awake. On an active object Awake happens during AddComponent,
 * before any callbacks can be attached.
 */
using UnityEngine;

namespace Beast.Triggers
{
    public class AwakeTrigger : TriggerBase
    {
        private void Awake()
        {
            Apply();
        }
    }
}
