/*
 * While registered, listens for HeroEvent.Valid. For skill-change messages that carry a skill, it
 * plays the skill on SkillView one second later, for the side in `data.from`.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using Beast.TimerUtils;
using Beast.MVC;

namespace Beast.Battle
{
    public class SkillMediator : Mediator
    {
        public SkillMediator()
        {
        }

        [Inject]
        public SkillView view { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            dispatcher.AddListener(HeroEvent.Valid, OnSkillValid);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            dispatcher.RemoveListener(HeroEvent.Valid, OnSkillValid);
        }

        private void OnSkillValid(IEvent evt)
        {
            var data = evt.data as HeroBattleData;
            // All other Valid messages are ignored. A null payload would throw here.
            if (data.type == CommonDict.D1_FIGHT_CHANGE_SKILL && data.skill != null)
            {
                MTimer.Do(() =>
                {
                    view.SKillPerfromance(data.from, data.skill);
                }).Wait(1).Once();
            }

        }

    }
}
