/*
 * Drives the three-step incubator tutorial by checking the configured steps against the user's
 * completed tutorial ids. On registration, and again each time the incubator view is enabled, it
 * first records earlier steps as done when a later one is already recorded. It then removes itself
 * if step 2 is done, or places the tutorial view at step 1 or 2. The incubator screen's start and
 * finish buttons are found by name and wired to move the view forward. The view's onComplete event
 * sends each finished step to the model, and an HTTP error tears this tutorial object down and
 * signals offline.
 */
using UnityEngine;
using UnityEngine.Events;
using strange.extensions.dispatcher.eventdispatcher.api;
using Beast.Common;
using Beast.Data;
using Beast.MVC;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Beast.Tutorial
{
    public class TutorialIncubatorMediator : Mediator
    {
        [Inject]
        public TutorialModel tutorialModel { get; set; }

        [Inject]
        public UserModel userModel { get; set; }

        [Inject]
        public TutorialIncubatorView view { get; set; }

        public override void OnRegister()
        {
            // When step 2 is already recorded, steps 1 and 0 are reported too and this mediator is
            // dropped; the early return skips every listener registration below.
            if (IsFinished(2))
            {
                if (!IsFinished(1))
                {
                    OnComplete(1);
                }

                if (!IsFinished(0))
                {
                    OnComplete(0);
                }

                Destroy(this);
                return;
            }
            else
            {
                if (IsFinished(1))
                {
                    if (!IsFinished(0))
                    {
                        OnComplete(0);
                    }

                    // With step 1 done, the view jumps to step 2 but clicks stay off until
                    // OnViewEnable wires the incubator buttons.
                    view.nextStep = 2;
                    view.ShowNext();
                    view.IsEnabled = false;
                }
                else
                {
                    // Nothing past step 0 is recorded, so the next step is shown with input left
                    // off until the incubator view is enabled.
                    view.ShowNext();
                    view.IsEnabled = false;
                }
            }

            view.onComplete.AddListener(OnComplete);
            dispatcher.AddListener(IncubatorEvent.OnViewEnable, OnViewEnable);

            dispatcher.AddListener(GlobalEvent.HttpError, OnError);
        }

        private void OnError()
        {
            gameObject.SetActive(false);
            Destroy(gameObject, 0.1f);
            dispatcher.Dispatch(GlobalEvent.OffLine);
        }

        /// <summary>
        /// Cached here so RemoveButtonListeners can later detach from the same buttons that
        /// OnViewEnable found.
        /// </summary>
        private GameObject incubatorView;

        private void OnViewEnable()
        {
            // Detaching first means repeated enable events do not stack duplicate OnClaim and
            // OnFinish handlers on the buttons.
            RemoveButtonListeners();
            incubatorView = GameObject.Find("IncubatorView");

            // The true flag also searches inactive children, so a button that is currently hidden
            // still gets its listener.
            incubatorView.transform
                            .Find("startBtn")
                            .GetComponentInChildren<Button>(true).onClick
                            .AddListener(OnClaim);
            incubatorView.transform
                            .Find("finishBtn")
                            .GetComponentInChildren<Button>(true).onClick
                            .AddListener(OnFinish);

            view.IsEnabled = true;

            // Same decision as in OnRegister. Here, though, the done branch unhooks everything
            // before destroying itself, and the fresh branch counts opening the incubator as
            // finishing step 0 while leaving input enabled.
            if (IsFinished(2))
            {
                if (!IsFinished(1))
                {
                    OnComplete(1);
                }

                if (!IsFinished(0))
                {
                    OnComplete(0);
                }

                // Events and button handlers are removed before the component is destroyed.
                OnRemove();
                Destroy(this);
            }
            else
            {
                if (IsFinished(1))
                {
                    if (!IsFinished(0))
                    {
                        OnComplete(0);
                    }

                    view.nextStep = 2;
                    view.ShowNext();
                    view.IsEnabled = false;
                }
                else
                {
                    view.FinishStep(0);
                    view.ShowNext();
                }
            }
        }
        /// <summary>
        /// Maps a position to the kid of that incubator row in sheet order and checks whether the
        /// user has completed it; for example, index 2 checks the third row's kid. At least
        /// stepIndex + 1 incubator rows are expected.
        /// </summary>
        private bool IsFinished(int stepIndex)
        {
            var ids = tutorialModel.GetIncubatorTutorialData().ConvertAll(x => x.kid);

            return userModel.tutorials.Contains(ids[stepIndex]);
        }

        /// <summary>
        /// Reports the row's id, not its kid, to the model; the view component is switched on only
        /// when the save succeeds.
        /// </summary>
        private void OnComplete(int stepIndex)
        {
            var id = tutorialModel.GetIncubatorTutorialData()[stepIndex].id;

            tutorialModel.Done(id, (ok) =>
            {
                if (ok && view != null)
                {
                    view.enabled = ok;
                }
            });
        }

        private IEnumerator DelayForStep0()
        {
            yield return new WaitForEndOfFrame();

            if (GameObject.Find("WorldView") == null
                || !GameObject.Find("WorldView").activeSelf)
            {
                view.FinishStep(0);
                view.ShowNext();
            }
        }

        private IEnumerator DelayForStep1()
        {
            yield return new WaitForSeconds(1);
            var incubatorView = GameObject.Find("IncubatorView");

            incubatorView.transform
                            .Find("startBtn")
                            .GetComponentInChildren<Button>(true).onClick
                            .AddListener(OnClaim);
            incubatorView.transform
                            .Find("finishBtn")
                            .GetComponentInChildren<Button>(true).onClick
                            .AddListener(OnFinish);

            view.IsEnabled = true;
        }

        private IEnumerator DelayForStep2()
        {
            yield return new WaitForSeconds(1);
            var incubatorView = GameObject.Find("IncubatorView");

            incubatorView.transform
                            .Find("startBtn")
                            .GetComponentInChildren<Button>(true).onClick
                            .AddListener(OnClaim);
            incubatorView.transform
                            .Find("finishBtn")
                            .GetComponentInChildren<Button>(true).onClick
                            .AddListener(OnFinish);

            view.IsEnabled = true;
        }

        /// <summary>
        /// The start button closes step 1 and sets the view to step 2.
        /// </summary>
        private void OnClaim()
        {
            view.nextStep = 2;
            view.FinishStep(1);
            view.ShowNext();
        }

        /// <summary>
        /// The finish button closes step 2 and sets the view to step 3.
        /// </summary>
        private void OnFinish()
        {
            view.nextStep = 3;
            view.FinishStep(2);
            view.ShowNext();
        }

        public override void OnRemove()
        {
            view.onComplete.RemoveListener(OnComplete);
            dispatcher.RemoveListener(IncubatorEvent.OnViewEnable, OnViewEnable);

            dispatcher.RemoveListener(GlobalEvent.HttpError, OnError);
            RemoveButtonListeners();
        }

        /// <summary>
        /// Does nothing until OnViewEnable has cached the incubator view.
        /// </summary>
        private void RemoveButtonListeners()
        {
            if (incubatorView != null)
            {
                incubatorView.transform.Find("startBtn").GetComponentInChildren<Button>(true).onClick.RemoveListener(OnClaim);
                incubatorView.transform.Find("finishBtn").GetComponentInChildren<Button>(true).onClick.RemoveListener(OnFinish);
            }
        }
    }
}
