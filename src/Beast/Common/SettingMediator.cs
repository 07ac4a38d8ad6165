/*
 * Connects the settings popup's music and sound switches to GlobalModel's BGM and sound-effect
 * toggles, and initializes both switches from the model's current flags.
 */
namespace Beast.Common
{
    public class SettingMediator : MVC.Mediator
    {
        [Inject]
        public SettingView view { get; set; }

        [Inject]
        public GlobalModel model { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            view.OnMusicSwitch = (bool value) => {
                model.BgmSwitch(value);
            };

            view.OnSoundSwitch = (bool value) => {
                model.SeSwitch(value);
            };

            view.SetMusic(model.bgmEnabled);
            view.SetSound(model.seEnabled);
        }
    }
}
