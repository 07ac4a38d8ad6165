/*
 * Name-entry popup: close hides it, while OK forwards the input field's raw text through OnOk
 * without checking it.
 */
using System;
using UnityEngine.UI;
using Beast.Unity.UI;

namespace Beast.Common
{
    class ChangeNameView : PopupView
    {
        public Button closeBtn;
        public Button OkBtn;
        public InputField nameInputField;
        public Action<string> OnOk;

        protected override void Awake()
        {
            base.Awake();
            closeBtn.onClick.AddListener(() =>
            {
                Hide();
            });
            OkBtn.onClick.AddListener(() =>
            {
                OnOk.TryCall(nameInputField.text);
            });
        }
    }
}
