/*
 * Modal message box whose three buttons are chosen by NSStyle bit flags. Popup sets the texts,
 * stretches the rect over its parent and shows each flagged button with one handler recorded in
 * listeners. Hide removes those handlers, clears the map and hands the object to PopupManager.
 * isValid lets only the first click take effect, so the callback runs at most once per Popup.
 */
using System;
using System.Collections.Generic;
using Beast.Managers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Beast.Common
{
    public class GlobalNotificationPopup : MonoBehaviour
    {
        public UnityEvent onHide = new UnityEvent();

        [SerializeField]
        GameObject tweenBox;

        [SerializeField]
        Transform optionsContainer;

        [SerializeField]
        Button btnClose;

        [SerializeField]
        Button btnYes;

        [SerializeField]
        Button btnNo;

        [SerializeField]
        Text txtTitle;

        [SerializeField]
        Text txtContent;

        /// <summary>
        /// Maps each result flag to the handler added for it, so Hide can remove exactly those
        /// handlers.
        /// </summary>
        Dictionary<NSStyle, UnityAction> listeners = new Dictionary<NSStyle, UnityAction>();
        public bool isValid
        {
            get;
            private set;
        }

        public void Popup(string title, string content, NSStyle style, Action<NSStyle> callback)
        {
            if (title == string.Empty || title == null)
            {
                title = "Tips";
            }

            txtTitle.text = title;
            txtContent.text = content;
            var rtTransform = GetComponent<RectTransform>();
            rtTransform.offsetMax = Vector2.zero;
            rtTransform.offsetMin = Vector2.zero;

            // Any nonzero bitwise test counts as set: with Yes | No | CloseAfterClick, both
            // buttons show and close after a click, while the close button hides.
            var closeAfterClick = (style & NSStyle.CloseAfterClick) > 0;
            if ((style & NSStyle.No) > 0)
            {
                btnNo.gameObject.SetActive(true);
                btnNo.transform.localPosition = Vector3.zero;
                AddListener(btnNo, callback, NSStyle.No, closeAfterClick);
            }
            else
            {
                btnNo.gameObject.SetActive(false);
            }
            if ((style & NSStyle.Yes) > 0)
            {
                btnYes.transform.localPosition = Vector3.zero;
                AddListener(btnYes, callback, NSStyle.Yes, closeAfterClick);
                btnYes.gameObject.SetActive(true);
            }
            else
            {
                btnYes.gameObject.SetActive(false);
            }
            if ((style & NSStyle.Close) > 0)
            {
                btnClose.gameObject.SetActive(true);
                // The close button always hides the popup after its click, whatever
                // CloseAfterClick says.
                AddListener(btnClose, callback, NSStyle.Close, true);
            }
            else
            {
                btnClose.gameObject.SetActive(false);
            }
            // Re-arms the handlers; after a click without CloseAfterClick isValid stays false, so
            // later clicks do nothing until the next Popup.
            isValid = true;
        }

        void AddListener(Button btn, Action<NSStyle> callback, NSStyle result, bool closeAfterClick)
        {
            UnityAction action = () =>
            {
                if (isValid)
                {
                    isValid = false;
                    if (callback != null)
                        callback(result);
                    if (closeAfterClick)
                    {
                        Hide();
                    }
                }
            };
            // When this result already has a handler, every listener on the button is cleared
            // before the new one is added, so a reused popup does not stack callbacks.
            if (listeners.ContainsKey(result))
            {
                btn.onClick.RemoveAllListeners();
                listeners.Remove(result);
            }
            listeners.Add(result, action);
            btn.onClick.AddListener(action);
        }

        public void Hide()
        {
            // Resets isValid so the pooled object responds again when next shown.
            isValid = true;
            if (listeners.ContainsKey(NSStyle.No))
            {
                btnNo.onClick.RemoveListener(listeners[NSStyle.No]);
            }
            if (listeners.ContainsKey(NSStyle.Yes))
            {
                btnYes.onClick.RemoveListener(listeners[NSStyle.Yes]);
            }
            if (listeners.ContainsKey(NSStyle.Close))
            {
                btnClose.onClick.RemoveListener(listeners[NSStyle.Close]);
            }
            listeners.Clear();
            PopupManager.Instance.Hide(this.gameObject);
        }
    }
}
