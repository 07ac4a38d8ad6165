/*
 * Tooltip that lists egg rewards in a fixed set of EggItem slots and shows a time string;
 * DataEggItem carries each entry's image key and count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Common
{
    public class EggInfoTip : MonoBehaviour
    {
        [SerializeField]
        List<EggItem> items;
        [SerializeField]
        Text timeTxt;
        public void SetInfos(List<DataEggItem> list)
        {
            // Only the shorter of slots and entries is filled: with 4 slots and 6 entries, entries
            // 4 and 5 are dropped, and unfilled slots keep what they showed before.
            for (int i = 0; i < Math.Min(items.Count, list.Count); i++)
            {
                items[i].SetData(list[i]);
            }
        }

        public void SetTime(string timeStr)
        {
            timeTxt.text = timeStr;
        }
    }


    public class DataEggItem
    {
        public string image;
        public int num;
    }
}
