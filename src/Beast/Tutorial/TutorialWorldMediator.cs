/*
 * Moves the world tutorial view forward as the player goes through the world flow. The triggers
 * are switching the home nav to tab index 3, the stages view enabling, the ready and hero-select
 * popups opening, hero pre-select and select, and battle start. Each trigger finishes the step
 * before view.nextStep, and all but battle start then show the next one, so these events must
 * arrive in sheet order. Finished steps reach the model through the view's onComplete event, and
 * an HTTP error removes the tutorial object and signals offline.
 */
using UnityEngine;
using UnityEngine.Events;
using strange.extensions.dispatcher.eventdispatcher.api;
using Beast.Common;
using Beast.Data;
using Beast.MVC;
using Beast.Home;
using Beast.World;

namespace Beast.Tutorial
{
    public class TutorialWorldMediator : Mediator
    {
        [Inject]
        public TutorialModel tutorialModel { get; set; }

        [Inject]
        public TutorialWorldView view { get; set; }

        public override void OnRegister()
        {
            view.ShowNext();
            view.onComplete.AddListener(OnComplete);

            // This nav listener is removed in OnNavChange once tab 3 is reached, not in OnRemove.
            GameObject.FindObjectOfType<HomeCommonView>().nav.onChange.AddListener(OnNavChange);

            dispatcher.AddListener(WorldEvent.WorldStagesViewOnEnable, OnWorldStageEnable);
            dispatcher.AddListener(GlobalEvent.UIPopup, OnPopup);
            dispatcher.AddListener(WorldEvent.WorldHeroPreSelect, OnWorldHeroPreSelect);
            dispatcher.AddListener(WorldEvent.SelectHero, OnWorldHeroSelect);
            dispatcher.AddListener(WorldEvent.BattleStart, OnWorldBattleStart);

            dispatcher.AddListener(GlobalEvent.HttpError, OnError);
        }

        private void OnError()
        {
            gameObject.SetActive(false);
            Destroy(gameObject, 0.1f);
            dispatcher.Dispatch(GlobalEvent.OffLine);
        }

        /// <summary>
        /// Only closes the current step; no further step is shown.
        /// </summary>
        private void OnWorldBattleStart()
        {
            view.FinishStep(view.nextStep - 1);
        }

        private void OnWorldHeroPreSelect()
        {
            view.FinishStep(view.nextStep - 1);
            view.ShowNext();
        }

        private void OnWorldHeroSelect()
        {
            view.FinishStep(view.nextStep - 1);
            view.ShowNext();
        }

        private void OnWorldStageEnable()
        {
            view.FinishStep(view.nextStep - 1);
            view.ShowNext();
            // One-shot, so later enables of the stages view no longer move the tutorial forward.
            dispatcher.RemoveListener(WorldEvent.WorldStagesViewOnEnable, OnWorldStageEnable);
        }

        private void OnPopup(IEvent evt)
        {
            // The event data is the popup's resource path; popups other than these two are
            // ignored.
            string path = (string)evt.data;
            if (path == "UI/WorldReadyView")
            {
                view.FinishStep(view.nextStep - 1);
                view.ShowNext();
            }
            else if (path == "UI/WorldHeroSelectPopup")
            {
                view.FinishStep(view.nextStep - 1);
                view.ShowNext();
            }
        }

        private void OnComplete(int stepIndex)
        {
            Debug.Log("World Tutorial Step Index->" + stepIndex);
            tutorialModel.Done(tutorialModel.GetWorldTutorialData()[stepIndex].id, (ok) =>
                {
                    // Input on the view follows the save result, so a failed commit disables
                    // clicks.
                    view.IsEnabled = ok;
                });
        }

        /// <summary>
        /// Runs every frame while this component is enabled and hides the world view's pagination
        /// dragger whenever that object exists.
        /// </summary>
        void Update()
        {
            var pageView = GameObject.Find("Root/Canvas/HomeCommonView/SubPageView/WorldView/content/pagination-drager");
            if (pageView != null)
            {
                pageView.SetActive(false);
            }
        }

        private void OnNavChange()
        {
            // Ignores nav changes while this tutorial object is inactive or disabled.
            if (!isActiveAndEnabled)
            {
                return;
            }
            var home = GameObject.FindObjectOfType<HomeCommonView>();
            var index = home.nav.idx;
            // Only nav index 3 moves the tutorial forward, and it unsubscribes so the step fires
            // once.
            if (index == 3)
            {
                view.FinishStep(view.nextStep - 1);
                view.ShowNext();
                home.nav.onChange.RemoveListener(OnNavChange);
            }
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(WorldEvent.WorldStagesViewOnEnable, OnWorldStageEnable);
            dispatcher.RemoveListener(GlobalEvent.UIPopup, OnPopup);
            dispatcher.RemoveListener(WorldEvent.WorldHeroPreSelect, OnWorldHeroPreSelect);
            dispatcher.RemoveListener(WorldEvent.SelectHero, OnWorldHeroSelect);
            dispatcher.RemoveListener(WorldEvent.BattleStart, OnWorldBattleStart);

            dispatcher.RemoveListener(GlobalEvent.HttpError, OnError);
        }
    }
}
