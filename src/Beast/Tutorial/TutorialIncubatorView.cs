/*
 * A click moves this tutorial forward only while input is enabled and nextStep is 1; it finishes
 * step 0 and shows step 1, and later steps move forward through the mediator's button handlers.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Beast.Tutorial
{
    public class TutorialIncubatorView : TutorialBattleView
    {

        public override void OnPointerClick(PointerEventData eventData)
        {
            if (!IsEnabled)
            {
                return;
            }
            if (nextStep == 1)
            {
                FinishStep(nextStep - 1);
                ShowStep(nextStep++);
            }
        }
    }
}
