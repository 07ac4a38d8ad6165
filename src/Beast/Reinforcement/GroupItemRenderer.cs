/*
 * Renders one row of a virtualized list as either a section title or a row of item icons with
 * labels. Awake attaches one click handler per slot that reads the data most recently stored by
 * SetData and passes the item id and its isEquipment flag to OnSelect. GetItemSize and SetData
 * both test the title to choose between the title layout and the item layout.
 */
using listview;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Beast.Reinforcement
{
    /// <summary>
    /// One icon cell: res names the image resource, text is the label, and id with isEquipment is
    /// what a click reports.
    /// </summary>
    public class ItemData
    {
        public string text;
        public string res;
        public int id;
        public bool isEquipment;
    }
    public class GroupItemRendererData
    {
        public string title;
        public ItemData[] items;
        public System.Action<int, bool> OnSelect;
    }

    public class GroupItemRenderer : listview.ItemView
    {
        [SerializeField]
        private GameObject title;
        [SerializeField]
        private GameObject container;
        [SerializeField]
        private GameObject[] items;

        private GroupItemRendererData _data;

        public override void OnDestroy()
        {
            base.OnDestroy();
            for (var i = 0; i < items.Length; i++)
            {
            }
        }

        protected override void Awake()
        {
            base.Awake();
            for (var i = 0; i < items.Length; i++)
            {
                // A per-iteration copy of the index so each handler targets its own slot.
                var idx = i;
                items[idx].GetComponent<Button>().onClick.AddListener(() =>
                {
                    if (_data != null && _data.items.Length > idx)
                    {
                        var itm = _data.items[idx];
                        if (itm != null)
                        {
                            _data.OnSelect(itm.id, itm.isEquipment);
                        }
                    }
                });
            }
        }

        public override Vector2 GetItemSize(VirtualData<object> data)
        {
            // Null data or a non-null title gives the 48-high title size; otherwise the 134-high
            // item row size, both 744 wide.
            return (data.data == null || ((GroupItemRendererData)data.data).title != null) ? new Vector2(744, 48) : new Vector2(744, 134);
        }

        protected override void SetData(object data)
        {
            _data = (GroupItemRendererData)data;
            var isTitle = _data.title != null;

            title.SetActive(isTitle);
            container.SetActive(!isTitle);

            if (isTitle)
            {
                title.GetComponentInChildren<Beast.i18n.LocaleText>().text = _data.title;
            }
            else
            {
                // Slots beyond the item count and null entries are hidden. Shown slots load their
                // image into the child named img and set the first Text found beneath them.
                var limit = _data.items.Length;

                for (var i = 0; i < items.Length; i++)
                {

                    var item = items[i];
                    if (i < limit)
                    {
                        var itm = _data.items[i];
                        if (itm != null)
                        {
                            item.SetActive(true);
                            item.transform.Find("img").GetComponent<Image>().Load(Res.Items(itm.res));
                            item.GetComponentInChildren<Text>().text = itm.text;
                        }
                        else
                        {
                            item.SetActive(false);
                        }
                    }
                    else
                    {
                        item.SetActive(false);
                    }
                }
            }
        }
    }
}
