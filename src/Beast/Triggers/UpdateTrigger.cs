/*
 * Runs the persistent callbacks every frame.
 */
using UnityEngine;

namespace Beast.Triggers
{
    public class UpdateTrigger : TriggerBase
    {
        private void Update()
        {
            Apply();
        }
    }
}
