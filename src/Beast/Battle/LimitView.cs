/*
 * Shows limitation icons in a fixed set of slot objects. Slot i shows entry i only when that
 * entry's display flag is 1, loading the sprite for its validId. Slots whose entry is hidden, and
 * slots past the end of the list, are turned off. An entry that is not shown still takes up its
 * slot, so later icons do not move up, and entries beyond the slot count are never shown.
 */
using System;
using System.Collections.Generic;
using Beast.Data;
using Beast.MVC;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Battle
{
    public class LimitView : View
    {
        [SerializeField]
        private GameObject[] items;
        public LimitView()
        {
        }

        public void ResetView(List<XlsLimitation> targetData)
        {
            for (int i = 0; i < items.Length; i++)
            {
                GameObject item = items[i];
                if (i < targetData.Count)
                {
                    var cfg = targetData[i];
                    if (cfg.display == 1)
                    {
                        item.SetActive(true);
                        // Each slot needs a child named "Image" with an Image component.
                        item.transform.Find("Image").GetComponent<Image>().LoadAsnyc(Res.CellSprite(cfg.validId));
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
