/*
 * Tutorial overlay whose steps are its steps objects. ShowStep shows one step, ShowNext shows
 * nextStep and moves nextStep on, and FinishStep hides a step and raises onComplete with its index
 * so the mediator can record it. A click, while IsEnabled, finishes the shown step and shows the
 * next; subclasses replace that with their own rules.
 */
using System.Collections.Generic;
using Beast.MVC;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Beast.Tutorial
{
    public class TutorialBattleView : View, IPointerClickHandler
    {
        public class StepEvent : UnityEvent<int>
        {
        }

        [SerializeField]
        List<GameObject> steps = new List<GameObject>();

        public StepEvent onComplete = new StepEvent();

        public bool IsEnabled { get; set; } = true;

        public int nextStep { get; set; }

        public void ShowNext()
        {
            ShowStep(nextStep++);
        }

        public void ShowStep(int index)
        {
            for (int i = 0; i < steps.Count; i++)
            {
                steps[i].SetActive(i == index);
            }
        }

        public void FinishStep(int index)
        {
            if (index < 0)
            {
                return;
            }
            if (index < steps.Count)
            {
                steps[index].SetActive(false);
            }
            onComplete.Invoke(index);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsEnabled)
            {
                FinishStep(nextStep - 1);
                ShowNext();
            }
        }
    }
}
