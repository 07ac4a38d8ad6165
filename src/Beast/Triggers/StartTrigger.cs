/*
 * Runs the attached callbacks once, in Unity's Start.
 */
using UnityEngine;

namespace Beast.Triggers
{
    public class StartTrigger : TriggerBase
    {

        private void Start()
        {
            Apply();
        }
    }
}
