/*
 * Connects the pause popup to the shared sound settings and to the game-flow commands. On
 * registration it subscribes to the view's quit, music, sound-effect and resume controls, then
 * copies the model's current music and effect flags into the two switches. OnRemove detaches the
 * same handlers. Switch changes are written straight into the global model, while quit and resume
 * become dispatched commands.
 */
using UnityEngine;
using Beast.MVC;
using strange.extensions.dispatcher.api;

namespace Beast.Battle
{
    public class BattlePauseMediator : Mediator
    {
        [Inject]
        public BattlePauseView view { get; set; }

        [Inject]
        public Common.GlobalModel soundModel { get; set; }

        public override void OnRegister()
        {
            view.btnQuit.onClick.AddListener(OnQuit);
            view.btnMusic.onValueChanged += OnMusicChange;
            view.btnSfx.onValueChanged += OnSfxChange;
            view.onResume.AddListener(OnResume);

            view.SetSfx(soundModel.seEnabled);
            view.SetBgm(soundModel.bgmEnabled);
            
        }

        public override void OnRemove()
        {
            view.btnQuit.onClick.RemoveListener(OnQuit);
            view.btnMusic.onValueChanged -= OnMusicChange;
            view.btnSfx.onValueChanged -= OnSfxChange;
            view.onResume.RemoveListener(OnResume);
        }

        private void OnPause()
        {
            view.Show(null, true);
            view.SetSfx(soundModel.seEnabled);
            view.SetBgm(soundModel.bgmEnabled);
        }

        private void OnQuit()
        {
            // Quit dispatches the game-over command, and the view's own listener on the same
            // button also hides the popup.
            dispatcher.Dispatch(GameEvent.GameOverCmd);
        }

        private void OnResume()
        {
            dispatcher.Dispatch(GameEvent.GameResumeCmd);
        }

        private void OnMusicChange(bool value)
        {
            soundModel.BgmSwitch(value);
        }

        private void OnSfxChange(bool value)
        {
            soundModel.SeSwitch(value);
        }
    }
}
