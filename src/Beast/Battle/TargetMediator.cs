/*
 * Keeps TargetView in step with TargetModel. On registration it resets the view from the model's
 * targets, then listens so refresh events update the counts and game startup resets the view
 * again. Removal unhooks both listeners.
 */
using Beast.MVC;
using Beast.Data;

namespace Beast.Battle
{
    public class TargetMediator : Mediator
    {
        [Inject]
        public TargetView view { get; set; }
        [Inject]
        public TargetModel model { get; set; }

        public override void OnRegister()
        {
            dispatcher.AddListener(TargetEvent.OnRefresh, RefreshView);
            dispatcher.AddListener(GameEvent.GameStartup, ResetView);
            ResetView();
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(TargetEvent.OnRefresh, RefreshView);
            dispatcher.RemoveListener(GameEvent.GameStartup, ResetView);
        }

        private void ResetView()
        {
            view.Reset(model.targets);
        }

        private void RefreshView()
        {
            view.Refresh(model.targets);
        }
    }
}
