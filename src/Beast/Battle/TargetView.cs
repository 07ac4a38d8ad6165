/*
 * Draws the level targets into a fixed set of item slots. Reset fills one slot per target in order
 * with its amount and icon, and hides unused slots. Refresh updates the amounts and, for a
 * finished target, swaps the count text for its RawImage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Beast.Data;
using Beast.MVC;

namespace Beast.Battle
{
    public class TargetView : View
    {
        [SerializeField]
        private GameObject[] items;

        public void Reset(List<XlsTarget> targetData)
        {
            for (int i = 0; i < items.Length; i++)
            {
                GameObject item = items[i];
                // Targets beyond the number of slots are not shown, and slots beyond the number of
                // targets are hidden.
                if (i < targetData.Count)
                {
                    XlsTarget d = targetData[i];
                    item.SetActive(true);
                    item.GetComponentInChildren<Text>(true).text = d.amount.ToString();
                    item.GetComponentInChildren<Text>(true).gameObject.SetActive(true);
                    // A resType of 1 takes the icon from the cell sprite for resId; any other type
                    // uses the item icon named by iconNumber.
                    if (d.resType == 1)
                    {
                        item.transform.Find("Image").GetComponent<Image>().Load(Res.CellSprite(d.resId));
                    }
                    else
                    {
                        item.transform.Find("Image").GetComponent<Image>().Load(Res.Items(d.iconNumber));
                    }
                    item.GetComponentInChildren<RawImage>(true).gameObject.SetActive(false);
                }
                else
                {
                    item.SetActive(false);
                }
            }
        }

        public void Refresh(List<XlsTarget> targetData)
        {
            for (int i = 0; i < items.Length; i++)
            {
                GameObject item = items[i];
                // Refresh never changes which slots are active, so slot visibility stays as Reset
                // set it.
                if (i < targetData.Count)
                {
                    XlsTarget d = targetData[i];
                    if (d.amount > 0)
                    {
                        item.GetComponentInChildren<Text>(true).text = d.amount.ToString();
                    }
                    else
                    {
                        item.GetComponentInChildren<Text>(true).gameObject.SetActive(false);
                        item.GetComponentInChildren<RawImage>(true).gameObject.SetActive(true);
                    }
                }
            }
        }
    }
}
