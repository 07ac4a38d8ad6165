using System;
using UnityEngine;
using UnityEngine.UI;
using Beast.Data;
namespace Beast.Reinforcement
{
	public class DataRadioShardRender
    {
        public VoUserHeroShard vo;
        public int heroItemId;
		public string icon;
		public int star;
		public string name;
		public int consumeNum;
		public bool select = false;
        public Action<object> OnUpdateData;
        public Action<object> OnUpdateRender;
    }
}
