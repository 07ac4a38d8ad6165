/*
 * List that makes one item view per datum from itemPrefab under content and hands each its datum,
 * laying them out from the item's size in rows of columns (one by default), top down. An item
 * template that sits under the list is hidden. UpdateData refreshes the items and keeps the scroll
 * position; SetData also scrolls back to the start. SetPos scrolls to a position from 0 (start) to
 * 1 (end), and SetEnable turns the items' input on or off.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace NSUListView
{
    public class IUListView : MonoBehaviour
    {
        public GameObject itemPrefab;
        public RectTransform content;
        public int columns = 1;

        protected List<IUListItemView> items = new List<IUListItemView>();

        public GameObject contentGO
        {
            get { return content.gameObject; }
        }

        void Awake()
        {
            if (itemPrefab.transform.parent != null)
            {
                itemPrefab.SetActive(false);
            }
        }

        public void SetData(List<object> list)
        {
            UpdateData(list);
            SetPos(0f);
        }

        public void UpdateData(List<object> list)
        {
            var size = (itemPrefab.transform as RectTransform).sizeDelta;
            for (int i = 0; i < list.Count; i++)
            {
                if (i == items.Count)
                {
                    items.Add(CreateItem(i));
                }
                (items[i].transform as RectTransform).anchoredPosition = new Vector2(i % columns * size.x, -(i / columns) * size.y);
                items[i].gameObject.SetActive(true);
                items[i].SetData(list[i]);
            }
            for (int i = list.Count; i < items.Count; i++)
            {
                items[i].gameObject.SetActive(false);
            }
            content.sizeDelta = new Vector2(content.sizeDelta.x, (list.Count + columns - 1) / columns * size.y);
        }

        protected virtual IUListItemView CreateItem(int index)
        {
            var go = Instantiate(itemPrefab);
            go.transform.SetParent(content);
            go.transform.localScale = Vector3.one;
            return go.GetComponent<IUListItemView>();
        }

        public void SetPos(float pos)
        {
            float range = content.rect.height - (transform as RectTransform).rect.height;
            content.anchoredPosition = new Vector2(content.anchoredPosition.x, pos * Mathf.Max(0f, range));
        }

        public void SetEnable(bool value)
        {
            foreach (var selectable in content.GetComponentsInChildren<Selectable>())
            {
                selectable.interactable = value;
            }
        }
    }
}
