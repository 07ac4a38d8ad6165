using System;
using UnityEngine;
using UnityEngine.UI;


namespace Beast.Data
{
    public class DataRadioHeroRender
    {
        public VoUserHero vo;
        public bool select;
        public bool isUsing;
        public Action<object> OnUpdateData;//点选时
        public Action<object> OnUpdateRender;//刷新时
    }
}
