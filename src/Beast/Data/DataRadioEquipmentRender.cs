using System;
using UnityEngine;
using UnityEngine.UI;


namespace Beast.Data
{
    public class DataRadioEquipmentRender
    {
        public VoUserEquipment vo;
        public string effectName;
		public string effectDes;
		public bool select;
		public bool isEquiped;//是否已装备,如果以佩戴就只做高亮（选择框）
		public Action<object> OnUpdateData;//更新数据时
		public Action<object> OnUpdateRender;//更新渲染视图时
    }
}
