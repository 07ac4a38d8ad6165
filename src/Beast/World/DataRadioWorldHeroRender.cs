/*
 * Extends the radio hero render data with a cooldown flag, its end time string, unlock cost
 * fields, an unlock callback and an unlocked flag.
 */
using UnityEngine;
using UnityEngine.UI;
using Beast.Data;
using System;
using Beast.Unity.UI;

namespace Beast.World
{
    public class DataRadioWorldHeroRender : DataRadioHeroRender
    {
        public bool IsCD;
        public string endAt;

        public int costId;
        public int costNum;
        public string costImage;
        public Action unlock;
        public bool isUnlock;
    }
}
