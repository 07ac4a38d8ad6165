/*
 * Spawns notification popups from a pooled prefab. Awake creates a pool for the prefab if none
 * exists. Popop takes an instance, parents it here at unit scale, and passes title, content, style
 * and callback to its GlobalNotificationPopup.
 */
using System;
using Beast.MVC;
using Beast.Unity;
using Beast.Unity.UI;
using UnityEngine;

namespace Beast.Common
{
    public class GlobalNotificationContainer : View
    {
        public GameObject NotifcationPrefab;
        protected override void Awake()
        {
            base.Awake();
            if (!UnityPool.Instance.Poolable(NotifcationPrefab))
            {
                UnityPool.Instance.CreatePool(NotifcationPrefab, 1);
            }
        }
        public void Popop(string title, string content, NSStyle style, Action<NSStyle> callback)
        {
            var go = UnityPool.Instance.Spawn(NotifcationPrefab);
            go.SetActive(true);
            go.transform.SetParent(transform);
            go.transform.localScale = Vector3.one;
            var popup = go.GetComponent<GlobalNotificationPopup>();
            // Gives each spawned instance the component type's name as its object name.
            popup.gameObject.name = typeof(GlobalNotificationPopup).Name;
            popup.Popup(title, content, style, callback);
        }
    }
}
