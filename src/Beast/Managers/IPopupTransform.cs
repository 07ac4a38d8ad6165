/*
 * How PopupManager shows and hides a panel (DefaultPopupTransform tweens it in and out).
 */
using UnityEngine;

namespace Beast.Managers
{
    public interface IPopupTransform
    {
        void Popup(GameObject go);

        void Hide(GameObject go);
    }
}
