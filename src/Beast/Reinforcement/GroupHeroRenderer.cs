/*
 * Renders one row of a virtualized list as either a section title or a row of hero and shard
 * cards. Awake wraps each card slot in a HeroCardLite and attaches a click handler that reads
 * whatever data SetData last stored, so handlers are set once and follow the row through reuse. A
 * click reports the hero id or shard id plus an isHero flag through the row data's OnSelect
 * callback.
 */
using listview;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Beast.Reinforcement
{
    /// <summary>
    /// One card entry: isHero picks whether the hero or the shard is drawn and which id a click
    /// reports.
    /// </summary>
    public class HeroData
    {
        public Data.VoUserHero hero;
        public Data.VoUserHeroShard shard;
        public bool isHero;

    }

    public class GroupHeroRendererData
    {
        public string title;
        public HeroData[] items;
        /// <summary>
        /// Called with the hero id or shard id and the isHero flag.
        /// </summary>
        public System.Action<int, bool> OnSelect;
    }

    public class GroupHeroRenderer : listview.ItemView
    {
        [SerializeField]
        private GameObject title;
        [SerializeField]
        private GameObject container;
        [SerializeField]
        private GameObject[] items;

        private GroupHeroRendererData _data;

        private List<HeroCardLite> cards = new List<HeroCardLite>();

        protected override void Awake()
        {
            for (var i = 0; i < items.Length; i++)
            {
                // Copies the loop index so each handler keeps its own slot number instead of
                // sharing the loop variable.
                var idx = i;
                cards.Add(new HeroCardLite(items[idx]));
                items[idx].GetComponent<Button>().onClick.AddListener(() =>
                {
                    // Slots beyond the current row's item count ignore clicks.
                    if (_data != null && _data.items.Length > idx)
                    {
                        var itm = _data.items[idx];
                        if (itm != null)
                        {
                            _data.OnSelect(itm.isHero ? itm.hero.id : itm.shard.id, itm.isHero);
                        }
                    }
                });
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            for (var i = 0; i < items.Length; i++)
            {
                items[i].GetComponent<Button>().onClick.RemoveAllListeners();
            }
        }

        public override Vector2 GetItemSize(VirtualData<object> data)
        {
            // A null or empty title sizes the row as a card row, 744 by 134; a titled row is 744
            // by 48.
            return string.IsNullOrEmpty(((GroupHeroRendererData)data.data).title) ? new Vector2(744, 134) : new Vector2(744, 48);
        }

        protected override void SetData(object data)
        {
            _data = (GroupHeroRendererData)data;
            // A non-null title makes this a title row and hides the card container.
            var isTitle = _data.title != null;

            title.SetActive(isTitle);
            container.SetActive(!isTitle);

            if (isTitle)
            {
                title.GetComponentInChildren<Beast.i18n.LocaleText>().text = _data.title;
            }
            else
            {
                // Slots beyond the item count, and entries with neither hero nor shard, are hidden
                // so a reused row shows no stale cards.
                var limit = _data.items.Length;
                for (var i = 0; i < items.Length; i++)
                {
                    var item = items[i];
                    if (i < limit)
                    {
                        var itm = _data.items[i];
                        if (itm != null && (itm.hero != null || itm.shard != null))
                        {
                            item.SetActive(true);
                            var card = cards[i];
                            if (itm.isHero)
                            {
                                card.Refresh(itm.hero);
                            }
                            else
                            {
                                card.Refresh(itm.shard);
                            }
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
