/*
 * Mediator with GlobalNotificationContainer injected; registration and removal add nothing to the
 * base Mediator behaviour.
 */
using Beast.MVC;

namespace Beast.Common
{
    public class GlobalNotificationMediator : Mediator
    {
        [Inject]
        public GlobalNotificationContainer popup { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();
        }
    }
}
