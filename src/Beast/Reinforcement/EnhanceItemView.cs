using System;
using UnityEngine;
using UnityEngine.UI;
using Beast.Common;
using Beast.Unity.UI;

namespace Beast.Reinforcement
{
    public class DataRadioItemRender {
        public int id;
        public int itemUid;
        public int amount;
        public string name;
        public string icon;
		public bool select = false;
        public string describe;
        public int grade;
        public Action<object> OnUpdateData;
        public Action<object> OnUpdateRender;
    }

    class RadioItemRender : MonoBehaviour, IPaginationCellView
    {
        public Image itemImage;
        public Text amountTxt;
        public SwitchButton switchButton;
        private DataRadioItemRender data;

        public void SetData(object data)
        {
            if (this.data != null)
            {
                this.data.OnUpdateRender = null;
            }
            this.data = data as DataRadioItemRender;
            Initialized();
        }
        private void Initialized()
        {
            itemImage.sprite = Resources.Load<Sprite>(Res.Items(data.icon));
            amountTxt.text = data.amount.ToString();
            SetSwitch();
            Debug.LogWarning("做法欠妥");
            switchButton.onValueChanged = null;
            switchButton.onValueChanged = (value) =>
            {
                data.select = value;
                SetSwitch();
                data.OnUpdateData.TryCall(data);
            };
            data.OnUpdateRender = (x) =>
            {
                this.data = x as DataRadioItemRender;
                SetSwitch();
            };
        }

        private void SetSwitch()
        {
            switchButton.IsOn = data.select;
            switchButton.enabled = !data.select;
        }
    }
}
