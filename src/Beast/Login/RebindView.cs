/*
 * Popup that sets an old and a new account side by side before the player chooses between them.
 * Each side is a GameObject whose children are found by name and filled with the profile's name,
 * level and avatar. The rebind and bind buttons call the matching Action and then hide the popup,
 * while close only hides it.
 */
using UnityEngine;
using Beast.MVC;
using Beast.Common;
using Beast.Unity.UI;
using UnityEngine.UI;
using Beast.Data;
using Beast.i18n;
using strange.extensions.signal.impl;
using System;

namespace Beast.Login
{
    public class RebindView : PopupView
    {
        public Button rebindBtn;
        public Button bindBtn;
        public Button closeBtn;
        public Text facebookAccountTxt;
        public GameObject oldAccount;
        public GameObject newAccount;

        public Action OnRebind;
        public Action OnBind;
        public Action OnClose;

        protected override void Awake()
        {
            base.Awake();

            // The action runs before Hide, so its handler fires even though the popup is closing.
            rebindBtn.onClick.AddListener(() =>
            {
                OnRebind.TryCall();
                Hide();
            });

            bindBtn.onClick.AddListener(() =>
            {
                OnBind.TryCall();
                Hide();
            });

            closeBtn.onClick.AddListener(() =>
            {
                Hide();
            });
        }

        public void SetOldAccount(VoUserProfile profile)
        {
            // Relies on child objects named nameTxt, levelTxt and avatarImage; Transform.Find
            // returns null for a missing name, so renaming one makes GetComponent throw.
            var nameTxt = oldAccount.transform.Find("nameTxt").GetComponent<Text>();
            var levelTxt = oldAccount.transform.Find("levelTxt").GetComponent<Text>();
            nameTxt.text = profile.name;
            // A profile with level 12 shows as "Lv 12".
            levelTxt.text = "Lv " + profile.level;
        }

        public void SetNewAccount(VoUserProfile profile)
        {
            var nameTxt = newAccount.transform.Find("nameTxt").GetComponent<Text>();
            var levelTxt = newAccount.transform.Find("levelTxt").GetComponent<Text>();
            nameTxt.text = profile.name;
            levelTxt.text = "Lv " + profile.level;
        }

        public void SetOldAvatar(string icon)
        {
            var avatarImg = oldAccount.transform.Find("avatarImage").GetComponent<Image>();
            avatarImg.sprite = Resources.Load<Sprite>(Res.Items(icon));
        }

        public void SetNewAvatar(string icon)
        {
            var avatarImg = newAccount.transform.Find("avatarImage").GetComponent<Image>();
            avatarImg.sprite = Resources.Load<Sprite>(Res.Items(icon));
        }
    }
}
