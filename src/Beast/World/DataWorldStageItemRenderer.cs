/*
 * Plain data for one world stage list item: id, name, a lock flag that starts as locked, a star
 * count and a callback that receives this item.
 */
using System;
using UnityEngine;

namespace Beast.World
{
    public class DataWorldStageItemRenderer
    {
        public int id;
        public string name;
        public bool isLock = true;
        public Action<DataWorldStageItemRenderer> OnShowStageInfo;
        public int star;
    }
}
