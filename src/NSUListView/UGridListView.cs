/*
 * Grid list whose items report clicks: a click on an item's Button (added when the item has none)
 * calls OnListClick with the item's index in the data.
 */
using System;
using UnityEngine.UI;

namespace NSUListView
{
    public class UGridListView : IUListView
    {
        public Action<int> OnListClick;

        protected override IUListItemView CreateItem(int index)
        {
            var item = base.CreateItem(index);
            var button = item.GetComponent<Button>();
            if (button == null)
            {
                button = item.gameObject.AddComponent<Button>();
            }
            button.onClick.AddListener(() =>
            {
                if (OnListClick != null)
                {
                    OnListClick(index);
                }
            });
            return item;
        }
    }
}
