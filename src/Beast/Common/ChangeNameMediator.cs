/*
 * Binds the name-change popup to the user model. On registration it fills the input with the
 * current profile name, and it fills it again whenever GlobalEvent.ShowChangeName is dispatched.
 * It handles the view's OnOk callback by either renaming the user and hiding the view, or
 * dispatching a notification.
 */
using Beast.MVC;

namespace Beast.Common
{
    class ChangeNameMediator : Mediator
    {
        [Inject]
        public ChangeNameView ViewComponent
        {
            get;
            set;
        }
        [Inject]
        public UserModel user
        {
            get;
            set;
        }

        public override void OnRegister()
        {
            base.OnRegister();
            ViewComponent.OnOk += OnOk;
            dispatcher.AddListener(GlobalEvent.ShowChangeName, OnShow);
            OnShow();
        }

        string userName;

        void OnShow()
        {
            ViewComponent.nameInputField.text = user.profile.name;
        }

        void OnOk(string name)
        {
            // Null, empty or unchanged names fall to the notification branch, so submitting the
            // current name keeps the popup open.
            if (name != null && name.Length > 0 && name != user.profile.name)
            {
                user.ChangeName(name);
                ViewComponent.gameObject.SetActive(false);
            }
            else
            {
                var msg = "Please input a valid name.";
                dispatcher.Dispatch(GlobalEvent.Notification, msg);
            }
        }
    }
}
