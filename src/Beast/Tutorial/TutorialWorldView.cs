/*
 * While input is enabled, a click moves forward only from nextStep 1 or 2: it finishes the
 * previous step, shows the current one, then increments, and the mediator handles all other steps.
 */
using UnityEngine.EventSystems;

namespace Beast.Tutorial
{
    public class TutorialWorldView : TutorialBattleView
    {
        public override void OnPointerClick(PointerEventData eventData)
        {
            if (!IsEnabled)
            {
                return;
            }
            if (nextStep == 1 || nextStep == 2)
            {
                FinishStep(nextStep - 1);
                ShowStep(nextStep++);
            }
        }
    }
}
