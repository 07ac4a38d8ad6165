using UnityEngine;
using UnityEngine.UI;
using Beast.Common;
using Beast.Data;

namespace Beast.Reinforcement
{
    public class DataItemRender {
        public VoUserItem vo;
        public bool select=false;
    }
    class ItemRenderView : MonoBehaviour , IPaginationCellView
    {
        public Image itemImage;
        public Text amountTxt;
        public SwitchButton switchButton;
        private DataItemRender data;


        public void SetData(object data)
        {
            this.data = data as DataItemRender;
            //Set icon
            itemImage.sprite = Resources.Load<Sprite>(Res.Items(this.data.vo.itemId));
            //Set wether selected
            switchButton.IsOn = this.data.select;
            Debug.LogWarning("这里做法是欠妥当的");
            switchButton.onValueChanged = (value) =>
            {
                this.data.select = value;
            };
            amountTxt.text = this.data.vo.amount.ToString();
        }
    }
}
