/*
 * Fills RebindView with the SNS user's name, shows the bound account as old and the current
 * account as new, then maps the two choices to AccountModel calls. Rebind resets the user model
 * and rebinds using the current account's token, while bind logs in with the already bound
 * account's token.
 */
using UnityEngine;
using Beast.Common;
using Beast.MVC;
using Beast.Data;
using LitJson;

namespace Beast.Login
{
    public class RebindViewMediator : Mediator
    {
        [Inject] public RebindView ViewComponent { get; set; }
        [Inject] public SNSService sns { get; set; }
        [Inject] public UserModel user { get; set; }
        [Inject] public AccountModel accountModel { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            Init();
        }

        private void Init()
        {
            ViewComponent.facebookAccountTxt.text = sns.user.name;
            ViewComponent.OnRebind = Rebind;
            ViewComponent.OnBind = Login;
            ViewComponent.SetOldAccount(accountModel.bindedUser.profile);
            ViewComponent.SetNewAccount(accountModel.currentUser.profile);
            ViewComponent.SetOldAvatar(CfgExt.AvatarIcon(accountModel.bindedUser.profile));
            ViewComponent.SetNewAvatar(CfgExt.AvatarIcon(accountModel.currentUser.profile));
        }

        private void Rebind()
        {
            // Reset is called first, ahead of the rebind request; only this path resets, and bind
            // leaves the user model as it is.
            user.Reset();
            accountModel.RebindAndLoginWithSns(accountModel.currentUser.token);
        }

        private void Login()
        {
            accountModel.LoginWithSns(accountModel.bindedUser.token);
        }

        public override void OnRemove()
        {
            base.OnRemove();
        }
    }
}
